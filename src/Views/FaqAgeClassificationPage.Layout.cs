/*
 * Builds the FAQ page's view tree in code: a colored header band, then a scroll view pulled up
 * over it holding a rounded card. The card stacks accordion sections, each titled from a localized
 * key and given a template that builds its answer content, with one-unit lines between sections.
 * Colors are read from the application resource dictionary, so those keys must exist before the
 * page is built.
 */
using System;
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Converters;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqAgeClassificationPage : MvxContentPage<FaqAgeClassificationViewModel>
    {
        /// <summary>
        /// The scroll view's -50 top margin matches the header's 50 height, so the card overlaps
        /// the band; change both together.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "PropertyConverter", new InstantConverter() }
            };
            BackgroundColor = GetStaticColor("PageBackground");

            var headerBoxView = new BoxView
            {
                HeightRequest = 50,
                BackgroundColor = GetStaticColor("LogoPrimary")
            };

            var lineSeparatorColor = GetStaticColor("LineSeprator");

            var questionsStackLayout = new StackLayout { Orientation = StackOrientation.Vertical };
            var questions = questionsStackLayout.Children;
            questions.Add(CreateSection("FaqAgeQuestian1Text", LoadQuestion1Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian2Text", LoadQuestion2Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian3Text", LoadQuestion3Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian4Text", LoadQuestion4Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian5Text", LoadQuestion5Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian6Text", LoadQuestion6Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian7Text", LoadQuestion7Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian8Text", LoadQuestion8Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian9Text", LoadQuestion9Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian10Text", LoadQuestion10Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian11Text", LoadQuestion11Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian14Text", LoadQuestion14Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian15Text", LoadQuestion15Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian16Text", LoadQuestion16Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian17Text", LoadQuestion17Template));
            questions.Add(CreateSeparator(lineSeparatorColor));
            questions.Add(CreateSection("FaqAgeQuestian18Text", LoadQuestion18Template));

            var cardFrame = new Frame
            {
                Margin = new Thickness(7, 5, 7, 7),
                Padding = new Thickness(0, 5, 0, 5),
                IsClippedToBounds = true,
                CornerRadius = 15f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Device.RuntimePlatform == Device.iOS ? lineSeparatorColor : default(Color),
                Content = questionsStackLayout
            };

            var contentStackLayout = new StackLayout();
            contentStackLayout.Children.Add(cardFrame);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0, -50, 0, 0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contentStackLayout
            };

            var mainStackLayout = new StackLayout();
            mainStackLayout.Children.Add(headerBoxView);
            mainStackLayout.Children.Add(scrollView);

            Content = mainStackLayout;
        }

        private static AccordionSectionView CreateSection(string titleKey, Func<object> loadTemplate)
        {
            var section = new AccordionSectionView { Title = Translate(titleKey) };
            // The DataTemplate runs the factory each time content is created, not here.
            section.SetValue(AccordionSectionView.ItemTemplateProperty, new DataTemplate(loadTemplate));
            return section;
        }

        private object LoadQuestion3Template() => CreateAgeAnswer3Template().CreateContent();
        private object LoadQuestion4Template() => CreateAgeAnswer4Template().CreateContent();
        private object LoadQuestion5Template() => CreateFaqAgeAnswer5Template().CreateContent();
        private object LoadQuestion6Template() => CreateFaqAgeAnswer6Template().CreateContent();
        /// <summary>
        /// These answer templates get this page as their root and only parent value.
        /// </summary>
        private object LoadQuestion7Template() => new AnswerSevenTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuestion8Template() => new AnswerEightTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuestion9Template() => new AnswerNineTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuestion10Template() => new AnswerTenTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuestion17Template() => new AgeAnswer17Template { parentValues = new object[] { this }, root = this }.LoadDataTemplate();
        private object LoadQuestion18Template() => new AgeAnswer18Template { parentValues = new object[] { this }, root = this }.LoadDataTemplate();

        private static BoxView CreateSeparator(Color color)
        {
            // Each call returns a new BoxView because a view can have only one parent.
            return new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = color
            };
        }

        private static string Translate(string key)
        {
            // Null is passed as the service provider, and the cast fails if the result is not a
            // string.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static Color GetStaticColor(string key)
        {
            // A missing key or a non-Color value throws here.
            return (Color)Application.Current.Resources[key];
        }
    }
}
