using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;
using global::Xamarin.Forms;
using global::Xamarin.Forms.Xaml;
namespace SELRIREN.Views {
	public partial class FaqsPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqsViewModel> {
		
		/// <summary>
		/// The scroll view's -50 top margin pulls the card up over the 50-high header strip, so the
		/// strip shows only as a coloured band behind the card's top edge. Keep the two numbers
		/// equal.
		/// </summary>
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

			stackView.Children.Add(CreateQuestion("Questian1Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "Sales: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "info@school.example",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				},
				new global::Xamarin.Forms.Span {
					Text = "Admissions: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "admissions@school.example",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				},
				new global::Xamarin.Forms.Span {
					Text = "Finance: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "finance@school.example",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				},
				new global::Xamarin.Forms.Span {
					Text = "Tel: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "800 000000",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian2Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "Sales: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "+000 00000001",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				},
				new global::Xamarin.Forms.Span {
					Text = "Admissions: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "+000 00000002",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				},
				new global::Xamarin.Forms.Span {
					Text = "Finance: ",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "+000 00000003",
					FontAttributes = global::Xamarin.Forms.FontAttributes.Bold
				},
				new global::Xamarin.Forms.Span {
					Text = "\n"
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian3Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "1 Example Street, Example District, Example City "
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian4Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "We offer High School Degree programs in: General Academic track, Arts and Culture track, Science, and Electronics and Informatics."
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian5Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "International Curriculum in KHDA aligned (Common Core)"
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian6Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "We ensure that students achieve the levels of English proficiency ranging from CEF A1 to B2."
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian7Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "We are expert in analyzing the academic profile of School to recommend the appropriate class to your child (i.e.- Common Core in KHDA, and IGCSE/ IBMYP).Every academic Campus have qualified and experienced teachers with teaching excellence. You are often surprised to see how well the teachers are able to impart quality education to the students."
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian8Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "Our RENVOFEN campus are closed on Fridays and UAE government public holidays are extended to RENVOFEN campus, the website shall always displays accurate information on open/close days."
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian9Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "The UAE Ministry of Education provides annual academic calendar with an announcement about Summer holidays/ winter holidays/Free days / Non Working Days"
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian10Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel(
				new global::Xamarin.Forms.Span {
					Text = "Although we have a collaboration with many Schools, appointment is required to get a classroom tour of a School faculty due to spot visit prohibited by few Schools. Usually, a School would permit for 45 minutes school tour in the afternoon, Sunday to Thursday during term time. However, classroom tour is allowed anytime for School campus which locate in a mall."
				}))));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian11Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel())));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian12Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel())));
			stackView.Children.Add(CreateSeparator());

			stackView.Children.Add(CreateQuestion("Questian13Text", new global::Xamarin.Forms.DataTemplate(() => CreateAnswerLabel())));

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
			faqSectionAccordion.SetValue(global::SELRIREN.Controls.AccordionSectionView.ItemTemplateProperty, answerTemplate);
			return faqSectionAccordion;
		}

		private static global::Xamarin.Forms.BoxView CreateSeparator() {
			return new global::Xamarin.Forms.BoxView {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 1,
				Margin = new Thickness(10, 0, 10, 0),
				BackgroundColor = (global::Xamarin.Forms.Color)FindStaticResource("LineSeprator")
			};
		}

		/// <summary>
		/// Zero spans give an empty label that still takes its 15 margin. Each template call builds
		/// fresh spans, so no span is shared between labels.
		/// </summary>
		private static global::Xamarin.Forms.Label CreateAnswerLabel(params global::Xamarin.Forms.Span[] spans) {
			var formattedText = new global::Xamarin.Forms.FormattedString();
			foreach (var span in spans) {
				formattedText.Spans.Add(span);
			}
			return new global::Xamarin.Forms.Label {
				FormattedText = formattedText,
				FontSize = 13,
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(15)
			};
		}

		/// <summary>
		/// This looks only in application-wide resources, never in this page's own dictionary. A
		/// key missing there throws.
		/// </summary>
		private static object FindStaticResource(string key) {
			return global::Xamarin.Forms.Application.Current.Resources[key];
		}

		/// <summary>
		/// This returns the translated text once, at build time. It does not stay bound, so it will
		/// not update if the language changes later.
		/// </summary>
		private static string Translate(string key) {
			var translateExtension = new global::SELRIREN.Resx.TranslateExtension();
			translateExtension.Text = key;
			return (string)((global::Xamarin.Forms.Xaml.IMarkupExtension)translateExtension).ProvideValue(new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider());
		}
	}
}
