/*
 * Builds the list cells for two FAQ answers, each a full-width vertical stack holding one
 * paragraph-coloured label of translated text. Both methods follow the same steps and differ only
 * in the translation key they pass, so a change to the layout must be made in both.
 */
using System.Runtime.CompilerServices;
namespace SELRIREN.Views {
    public partial class FaqsPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqsViewModel> {

        /// <summary>
        /// Returns a new ViewCell on each call, so every row gets its own label and stack rather
        /// than shared views.
        /// </summary>
        object LoadAnswer3Template ()
        {
            var label = new global::Xamarin.Forms.Label ();
            var stackLayout = new global::Xamarin.Forms.StackLayout {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
            };
            var cell = new global::Xamarin.Forms.ViewCell ();
            var converter = (global::Xamarin.Forms.IValueConverter)FindStaticResource ("PropertyConverter");
            // The margin is bound to the cell's whole binding context (path "."), passed through
            // the PropertyConverter resource with "FaqItemAnswr" as its parameter. The margin
            // therefore follows the data item, not a fixed value.
            stackLayout.SetBinding (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding (".", global::Xamarin.Forms.BindingMode.Default, converter, "FaqItemAnswr"));
            stackLayout.Padding = new global::Xamarin.Forms.Thickness (10);
            stackLayout.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            label.TextColor = (global::Xamarin.Forms.Color)FindStaticResource ("ParagraphColor");
            // The text is resolved once, when the cell is built. A later change of language is not
            // applied to a cell that already exists.
            label.Text = (string)new global::SELRIREN.Resx.TranslateExtension {
                Text = "Answer3Text",
            }.ProvideValue (null);
            stackLayout.Children.Add (label);
            cell.View = stackLayout;
            return cell;
        }

        /// <summary>
        /// Builds the same cell as LoadAnswer3Template, but with the "Answer4Text" key.
        /// </summary>
        object LoadAnswer4Template ()
        {
            var label = new global::Xamarin.Forms.Label ();
            var stackLayout = new global::Xamarin.Forms.StackLayout {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
            };
            var cell = new global::Xamarin.Forms.ViewCell ();
            var converter = (global::Xamarin.Forms.IValueConverter)FindStaticResource ("PropertyConverter");
            stackLayout.SetBinding (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding (".", global::Xamarin.Forms.BindingMode.Default, converter, "FaqItemAnswr"));
            stackLayout.Padding = new global::Xamarin.Forms.Thickness (10);
            stackLayout.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
            label.TextColor = (global::Xamarin.Forms.Color)FindStaticResource ("ParagraphColor");
            label.Text = (string)new global::SELRIREN.Resx.TranslateExtension {
                Text = "Answer4Text",
            }.ProvideValue (null);
            stackLayout.Children.Add (label);
            cell.View = stackLayout;
            return cell;
        }
    }
}
