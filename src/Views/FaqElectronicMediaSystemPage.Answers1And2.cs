/*
 * Builds list-cell templates for the first two FAQ answers, each a padded horizontal row holding
 * one translated label, from one shared factory; FindResource prefers the page's resources over
 * the application's.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Views;
using SELRIREN.ViewModels;
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
	public partial class FaqElectronicMediaSystemPage : MvxContentPage<FaqElectronicMediaSystemViewModel>
	{
		/// <summary>
		/// Expression-bodied, so every read creates a fresh DataTemplate.
		/// </summary>
		private DataTemplate FaqAnswer1Template => CreateFaqAnswerTemplate("FaqEMSAnswer1Text");

		private DataTemplate FaqAnswer2Template => CreateFaqAnswerTemplate("FaqEMSAnswer2Text");

		private DataTemplate CreateFaqAnswerTemplate(string answerTextKey)
		{
			// The lambda runs once per created cell, so the resource lookups happen then, not when
			// the template is built.
			return new DataTemplate(() =>
			{
				var answerLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				// Path "." passes the cell's whole binding context to the converter, which yields
				// the margin.
				answerLayout.SetBinding(View.MarginProperty, new Binding(".", converter: (IValueConverter)FindResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));
				answerLayout.Padding = new Thickness(10);
				answerLayout.Orientation = StackOrientation.Horizontal;

				var answerLabel = new Label
				{
					TextColor = (Color)FindResource("ParagraphColor"),
					Text = (string)new TranslateExtension { Text = answerTextKey }.ProvideValue(null)
				};
				answerLayout.Children.Add(answerLabel);

				return new ViewCell { View = answerLayout };
			});
		}

		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			// Reached when the page has no resources or lacks the key.
			return Application.Current.Resources[key];
		}
	}
}
