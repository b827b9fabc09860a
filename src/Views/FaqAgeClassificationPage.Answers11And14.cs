/*
 * Builds the list cells for FAQ answers 11 and 14, each a padded vertical stack holding one label
 * whose text comes from the given resource key; both loaders share one helper.
 */
using Xamarin.Forms;
using SELRIREN.Resx;

namespace SELRIREN.Views {
	public partial class FaqAgeClassificationPage : global::MvvmCross.Forms.Views.MvxContentPage<SELRIREN.ViewModels.FaqAgeClassificationViewModel> {

		ViewCell LoadQuestion11Template ()
		{
			return CreateVerticalAnswerCell ("FaqAgeAnswer11Text");
		}

		ViewCell LoadQuestion14Template ()
		{
			return CreateVerticalAnswerCell ("FaqAgeAnswer14Text");
		}

		ViewCell CreateVerticalAnswerCell (string textKey)
		{
			var layout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness (10),
				Orientation = StackOrientation.Vertical
			};
			// The margin is bound to the whole binding context (".") and passed through the
			// "PropertyConverter" resource with parameter "FaqItemAnswr".
			layout.SetBinding (View.MarginProperty, new Binding (".",
				converter: (IValueConverter)FindStaticResource ("PropertyConverter"),
				converterParameter: "FaqItemAnswr"));

			var label = new Label {
				TextColor = (Color)FindStaticResource ("ParagraphColor"),
				Text = (string)new TranslateExtension { Text = textKey }.ProvideValue (null)
			};
			layout.Children.Add (label);

			return new ViewCell { View = layout };
		}
	}
}
