/*
 * Builds in code the list cell for one FAQ answer: a padded horizontal row holding one label,
 * whose text comes from TranslateExtension with the Answer13Text key.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SELRIREN.Resx;

namespace SELRIREN.Views {

    public partial class FaqsPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqsViewModel> {

        private ViewCell LoadAnswer13Template() {
            var stackLayout = new StackLayout ();
            stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The margin is bound to the cell's own binding context, so the PropertyConverter
            // resource, given FaqItemAnswr, computes it per item.
            stackLayout.SetBinding (View.MarginProperty, new Binding (".", converter: (IValueConverter)FindResource ("PropertyConverter"), converterParameter: "FaqItemAnswr"));
            stackLayout.Padding = new Thickness (10);
            stackLayout.Orientation = StackOrientation.Horizontal;

            var stlabel = new Label ();
            stlabel.TextColor = (Color)FindResource ("ParagraphColor");
            // The markup extension is called directly with a null service provider, and its result
            // is cast to string.
            stlabel.Text = (string)new TranslateExtension { Text = "Answer13Text" }.ProvideValue (null);
            stackLayout.Children.Add (stlabel);

            var viewcell = new ViewCell ();
            viewcell.View = stackLayout;
            return viewcell;
        }
    }
}
