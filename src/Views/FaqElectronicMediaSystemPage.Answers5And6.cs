/*
 * Builds two FAQ answer rows as ViewCells, each a padded horizontal StackLayout holding one label
 * with translated answer text. Colors and the converter come from FindStaticResource, which looks
 * in the page's own resources first and then in the application's.
 */
#pragma warning disable 1591

namespace SELRIREN.Views
{
	public partial class FaqElectronicMediaSystemPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqElectronicMediaSystemViewModel>
	{
		object LoadAnswer5DataTemplate()
		{
			var faqItemAnswerLabel = new global::Xamarin.Forms.Label ();
			faqItemAnswerLabel.TextColor = (global::Xamarin.Forms.Color)FindStaticResource ("ParagraphColor");
			// The translated value is assigned once when the cell is built, not bound.
			faqItemAnswerLabel.Text = (string)new global::SELRIREN.Resx.TranslateExtension () {Text="FaqEMSAnswer5Text"}.ProvideValue (null);

			var answerLayout = new global::Xamarin.Forms.StackLayout () {HorizontalOptions=global::Xamarin.Forms.LayoutOptions.FillAndExpand};
			// Path "." binds to the cell's whole binding context, and PropertyConverter, given
			// "FaqItemAnswr", turns it into the layout's margin.
			answerLayout.SetBinding (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding (".", converter: (global::Xamarin.Forms.IValueConverter)FindStaticResource ("PropertyConverter"), converterParameter: "FaqItemAnswr"));
			// A single value of 10 pads all four sides equally.
			answerLayout.Padding = new global::Xamarin.Forms.Thickness (10d);
			answerLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
			answerLayout.Children.Add (faqItemAnswerLabel);

			return new global::Xamarin.Forms.ViewCell () {View=answerLayout};
		}

		/// <summary>
		/// Same row as LoadAnswer5DataTemplate except for the answer text key, so layout changes must be
		/// made in both.
		/// </summary>
		object LoadAnswer6DataTemplate()
		{
			var faqItemAnswerLabel = new global::Xamarin.Forms.Label ();
			faqItemAnswerLabel.TextColor = (global::Xamarin.Forms.Color)FindStaticResource ("ParagraphColor");
			faqItemAnswerLabel.Text = (string)new global::SELRIREN.Resx.TranslateExtension () {Text="FaqEMSAnswer6Text"}.ProvideValue (null);

			var answerLayout = new global::Xamarin.Forms.StackLayout () {HorizontalOptions=global::Xamarin.Forms.LayoutOptions.FillAndExpand};
			answerLayout.SetBinding (global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding (".", converter: (global::Xamarin.Forms.IValueConverter)FindStaticResource ("PropertyConverter"), converterParameter: "FaqItemAnswr"));
			answerLayout.Padding = new global::Xamarin.Forms.Thickness (10d);
			answerLayout.Orientation = global::Xamarin.Forms.StackOrientation.Horizontal;
			answerLayout.Children.Add (faqItemAnswerLabel);

			return new global::Xamarin.Forms.ViewCell () {View=answerLayout};
		}

		/// <summary>
		/// Keys defined on the page shadow application-level keys of the same name.
		/// </summary>
		object FindStaticResource(string key)
		{
			object value;
			// The null check covers a page with no resource dictionary of its own.
			if (Resources != null && Resources.TryGetValue (key, out value))
				return value;
			// The ResourceDictionary indexer throws KeyNotFoundException when the key is missing
			// here too.
			return global::Xamarin.Forms.Application.Current.Resources[key];
		}
	}
}
#pragma warning restore 1591
