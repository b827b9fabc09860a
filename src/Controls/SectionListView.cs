using System.Collections;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    /// <summary>
    /// A list of one section of the service details: its rows come from ItemSource; LeftTemplate is
    /// the row template of the left-to-right layout and takes the place of ItemTemplate.
    /// </summary>
    public class SectionListView : ListView
    {
        public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(IEnumerable), typeof(SectionListView), null,
            propertyChanged: (b, o, n) => ((SectionListView)b).ItemsSource = (IEnumerable)n);

        public static readonly BindableProperty LeftTemplateProperty = BindableProperty.Create(nameof(LeftTemplate), typeof(DataTemplate), typeof(SectionListView), null,
            propertyChanged: (b, o, n) => ((SectionListView)b).ItemTemplate = (DataTemplate)n);

        public IEnumerable ItemSource { get { return (IEnumerable)GetValue(ItemSourceProperty); } set { SetValue(ItemSourceProperty, value); } }

        public DataTemplate LeftTemplate { get { return (DataTemplate)GetValue(LeftTemplateProperty); } set { SetValue(LeftTemplateProperty, value); } }
    }
}
