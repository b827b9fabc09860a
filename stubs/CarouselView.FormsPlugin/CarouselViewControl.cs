// Replacement of CarouselView.FormsPlugin (not served here): a carousel that shows one item of
// ItemsSource at a time, made from ItemTemplate with the item as its binding context; setting
// Position moves it to that item, and a change of the items shows the item at Position again.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ItemsSourceChanged(o as IEnumerable, n as IEnumerable));
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowPosition());
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowPosition());

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public int Position { get => (int)GetValue(PositionProperty); set => SetValue(PositionProperty, value); }

        void ItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldCollection) oldCollection.CollectionChanged -= ItemsChanged;
            if (newItems is INotifyCollectionChanged newCollection) newCollection.CollectionChanged += ItemsChanged;
            ShowPosition();
        }

        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowPosition();

        /// <summary>Shows the item at Position; nothing while there is no such item.</summary>
        void ShowPosition()
        {
            object item = null;
            var index = 0;
            var found = false;
            foreach (var each in ItemsSource ?? new object[0])
                if (index++ == Position)
                {
                    item = each;
                    found = true;
                    break;
                }
            if (!found || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var content = template.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View;
            if (view != null) view.BindingContext = item;
            Content = view;
        }
    }
}
