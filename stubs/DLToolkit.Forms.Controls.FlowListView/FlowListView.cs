// Replacement of DLToolkit.Forms.Controls.FlowListView (not served here): a list view that lays the
// items of FlowItemsSource out in rows of FlowColumnCount columns, each made from
// FlowColumnTemplate; tapping an item raises FlowItemTapped and runs FlowItemTappedCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).Layout());
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            propertyChanged: (b, o, n) => ((FlowListView)b).Layout());
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView));
        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView));
        public static readonly BindableProperty FlowLastTappedItemProperty = BindableProperty.Create(nameof(FlowLastTappedItem), typeof(object), typeof(FlowListView), null, BindingMode.OneWayToSource);

        public FlowListView() : base(ListViewCachingStrategy.RetainElement)
        {
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }
        public ICommand FlowItemTappedCommand { get => (ICommand)GetValue(FlowItemTappedCommandProperty); set => SetValue(FlowItemTappedCommandProperty, value); }
        public object FlowLastTappedItem { get => GetValue(FlowLastTappedItemProperty); set => SetValue(FlowLastTappedItemProperty, value); }

        /// <summary>
        /// Rows are rebuilt only when FlowItemsSource or FlowColumnCount is set, so in this stub
        /// adding to or removing from an observable FlowItemsSource leaves the rows as they were,
        /// unlike DLToolkit's FlowListView, which follows the collection's changes.
        /// </summary>
        void Layout()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = Math.Max(1, FlowColumnCount);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns)
                .Select(row => items.Skip(row * columns).Take(columns).ToList()).ToList();
        }

        internal void Tap(object item)
        {
            FlowLastTappedItem = item;
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item));
            if (FlowItemTappedCommand?.CanExecute(item) == true) FlowItemTappedCommand.Execute(item);
        }

        sealed class FlowRowCell : ViewCell
        {
            readonly FlowListView _list;

            public FlowRowCell(FlowListView list)
            {
                _list = list;
                View = new StackLayout { Orientation = StackOrientation.Horizontal };
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var row = (StackLayout)View;
                row.Children.Clear();
                foreach (var item in BindingContext as IEnumerable ?? new object[0])
                {
                    var template = _list.FlowColumnTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, _list) : _list.FlowColumnTemplate;
                    var content = template?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View;
                    if (view == null) continue;
                    view.BindingContext = item;
                    view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => _list.Tap(item)) });
                    row.Children.Add(view);
                }
            }
        }
    }
}
