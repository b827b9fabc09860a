/*
 * Builds the FAQ page in code: a 50-unit colored header strip, then a scroll view with a -50 top
 * margin so its rounded frame overlaps that strip. The frame stacks thirteen accordion sections,
 * each pairing a translated question title with an answer template, divided by thin separator
 * lines.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;
namespace SELRIREN.Views {
	public partial class FaqsPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqsViewModel> {
		
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent() {
			var topLayout = this;
			topLayout.Resources = new global::Xamarin.Forms.ResourceDictionary {
				{
					"PropertyConverter",
					new global::SELRIREN.Converters.InstantConverter()
				}
			};
			topLayout.BackgroundColor = (global::Xamarin.Forms.Color)FindStaticResource("PageBackground");
			topLayout.Title = Translate("FAQSLabel");

			var headerStrip = new global::Xamarin.Forms.BoxView {
				HeightRequest = 50,
				BackgroundColor = (global::Xamarin.Forms.Color)FindStaticResource("LogoPrimary")
			};

			var borderColor = new global::Xamarin.Forms.OnPlatform<global::Xamarin.Forms.Color> {
				iOS = (global::Xamarin.Forms.Color)FindStaticResource("LineSeprator")
			};

			var outerFrame = new global::Xamarin.Forms.Frame {
				Margin = new Thickness(7, 5, 7, 7),
				Padding = new Thickness(0, 5, 0, 5),
				IsClippedToBounds = true,
				CornerRadius = 15f,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			outerFrame.BorderColor = borderColor;

			var stackView = new global::Xamarin.Forms.StackLayout {
				Orientation = global::Xamarin.Forms.StackOrientation.Vertical
			};

			stackView.Children.Add(CreateQuestion("Questian1Text", FirstAnswerTemplate));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian2Text", SecondAnswerTemplate));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian3Text", new global::Xamarin.Forms.DataTemplate(LoadAnswer3Template)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian4Text", new global::Xamarin.Forms.DataTemplate(LoadAnswer4Template)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian5Text", new global::Xamarin.Forms.DataTemplate(new Answer5Template { parentValues = new object[] { this }, root = this }.LoadDataTemplate)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian6Text", new global::Xamarin.Forms.DataTemplate(new Answer6Template { parentValues = new object[] { this }, root = this }.LoadDataTemplate)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian7Text", Answer7Template));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian8Text", Answer8Template));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian9Text", new global::Xamarin.Forms.DataTemplate(new Answer9TemplateLoader { parentValues = new object[] { this }, root = this }.LoadDataTemplate)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian10Text", new global::Xamarin.Forms.DataTemplate(new Answer10TemplateLoader { parentValues = new object[] { this }, root = this }.LoadDataTemplate)));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian11Text", CreateAnswer11Template()));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian12Text", CreateAnswer12Template()));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian13Text", new global::Xamarin.Forms.DataTemplate(LoadAnswer13Template)));

			outerFrame.Content = stackView;

			var scrollLayout = new global::Xamarin.Forms.StackLayout();
			scrollLayout.Children.Add(outerFrame);

			var scrollView = new global::Xamarin.Forms.ScrollView {
				Margin = new Thickness(0, -50, 0, 0),
				VerticalScrollBarVisibility = global::Xamarin.Forms.ScrollBarVisibility.Never,
				Content = scrollLayout
			};

			var rootLayout = new global::Xamarin.Forms.StackLayout();
			rootLayout.Children.Add(headerStrip);
			rootLayout.Children.Add(scrollView);

			topLayout.Content = rootLayout;
		}

		private static global::SELRIREN.Controls.AccordionSectionView CreateQuestion(string titleKey, global::Xamarin.Forms.DataTemplate answerTemplate) {
			var faqSectionAccordion = new global::SELRIREN.Controls.AccordionSectionView();
			faqSectionAccordion.Title = Translate(titleKey);
			// The answer template is handed to the accordion through its bindable property.
			faqSectionAccordion.SetValue(global::SELRIREN.Controls.AccordionSectionView.ItemTemplateProperty, answerTemplate);
			return faqSectionAccordion;
		}

		private global::Xamarin.Forms.BoxView CreateSeparator() {
			return new global::Xamarin.Forms.BoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1,
				Margin = new Thickness(10, 0, 10, 0),
				BackgroundColor = (global::Xamarin.Forms.Color)FindStaticResource("LineSeprator")
			};
		}

		private static string Translate(string key) {
			var translateExtension = new global::SELRIREN.Resx.TranslateExtension();
			translateExtension.Text = key;
			// Each call builds a new extension with an empty service provider and casts the result
			// to string.
			return (string)translateExtension.ProvideValue(new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider());
		}
	}
}
