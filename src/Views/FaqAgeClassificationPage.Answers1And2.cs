/*
 * Builds, in code, list cells holding the first two answers of the age-classification FAQ: each is
 * a padded horizontal stack with one translated label. The page's markup is loaded separately by
 * __InitComponentRuntime, and the two cell builders differ only in their translation key.
 */
using Newtonsoft.Json;
using MvvmCross.Forms.Views;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace SELRIREN.Views
{
    [XamlFilePath("Views/FaqAgeClassificationPage.xaml")]
	

    public partial class FaqAgeClassificationPage : MvxContentPage<FaqAgeClassificationViewModel>
    {
		void __InitComponentRuntime()
		{
			this.LoadFromXaml(typeof(FaqAgeClassificationPage));
		}

		ViewCell LoadQuestion1Template()
		{
			var answerLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10),
				Orientation = StackOrientation.Horizontal
			};
			// Path "." binds Margin to the cell's whole binding context, which the
			// PropertyConverter resource maps using the "FaqItemAnswr" parameter.
			answerLayout.SetBinding(Xamarin.Forms.View.MarginProperty,
				new Binding(".", converter: (IValueConverter)FindStaticResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));

			var answerLabel = new Label
			{
				TextColor = (Xamarin.Forms.Color)FindStaticResource("ParagraphColor"),
				Text = (string)new TranslateExtension { Text = "FaqAgeAnswer1Text" }.ProvideValue(null)
			};
			answerLayout.Children.Add(answerLabel);

			return new ViewCell { View = answerLayout };
		}

		/// <summary>
		/// Same construction as LoadQuestion1Template, with another translation key.
		/// </summary>
		ViewCell LoadQuestion2Template()
		{
			var answerLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10),
				Orientation = StackOrientation.Horizontal
			};
			answerLayout.SetBinding(Xamarin.Forms.View.MarginProperty,
				new Binding(".", converter: (IValueConverter)FindStaticResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));

			var answerLabel = new Label
			{
				TextColor = (Xamarin.Forms.Color)FindStaticResource("ParagraphColor"),
				Text = (string)new TranslateExtension { Text = "FaqAgeAnswer2Text" }.ProvideValue(null)
			};
			answerLayout.Children.Add(answerLabel);

			// Each call returns a new cell, so no views are shared between items.
			return new ViewCell { View = answerLayout };
		}
    }
}
