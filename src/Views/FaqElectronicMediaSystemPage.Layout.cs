/*
 * Builds the page's view tree in code: a 50-unit coloured header, then a scroll view holding two
 * rounded image frames and a rounded frame of eight accordion questions with one-unit separators
 * between them. Each question's title is a translated resource string. Its answer content comes
 * from a DataTemplate whose small loader object calls back into the page. Colours are read from
 * the application resource dictionary by key, so those keys must be present when the page is
 * built.
 */
using MvvmCross.Forms.Views;
using SELRIREN.Controls;
using SELRIREN.Converters;
using SELRIREN.Resx;
using SELRIREN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Views
{
    public partial class FaqElectronicMediaSystemPage : MvxContentPage<FaqElectronicMediaSystemViewModel>
    {
        private Image Image1;
        private Image Image2;

        /// <summary>
        /// Each loader gets root = this at creation, so the DataTemplate factory can reach the page
        /// whenever the accordion builds answer content.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("PropertyConverter", new InstantConverter());
            BackgroundColor = GetResourceColor("PageBackground");

            var header = new BoxView
            {
                HeightRequest = 50d,
                BackgroundColor = GetResourceColor("LogoPrimary")
            };

            Image1 = CreateImage("faqemsimg1.jpg");
            Image2 = CreateImage("faqemsimg2.jpg");

            var questions = new StackLayout { Orientation = StackOrientation.Vertical };
            questions.Children.Add(CreateQuestion("FaqEMSQuestian1Text", new DataTemplate(new Question1TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian2Text", new DataTemplate(new Question2TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian3Text", new DataTemplate(new Question3TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian4Text", new DataTemplate(new Question4TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian5Text", new DataTemplate(new Question5TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian6Text", new DataTemplate(new Question6TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian7Text", new DataTemplate(new Question7TemplateLoader { root = this }.LoadDataTemplate)));
            questions.Children.Add(CreateSeparator());
            questions.Children.Add(CreateQuestion("FaqEMSQuestian8Text", new DataTemplate(new Question8TemplateLoader { root = this }.LoadDataTemplate)));

            var questionsFrame = new Frame
            {
                Padding = new Thickness(0d, 5d, 0d, 5d),
                IsClippedToBounds = true,
                CornerRadius = 15f,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = CreateLineSeparatorBorderColor(),
                Content = questions
            };

            var body = new StackLayout
            {
                Padding = new Thickness(7d),
                Spacing = 30d,
                Orientation = StackOrientation.Vertical
            };
            body.Children.Add(CreateImageFrame(Image1));
            body.Children.Add(CreateImageFrame(Image2));
            body.Children.Add(questionsFrame);

            var scrollView = new ScrollView
            {
                Margin = new Thickness(0d, -50d, 0d, 0d),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = body
            };

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(header);
            rootLayout.Children.Add(scrollView);

            Content = rootLayout;
        }

        /// <summary>
        /// Wraps a call on the page as a Func&lt;object&gt; for DataTemplate. root must be set
        /// before the template first creates content, or the call hits a null reference.
        /// </summary>
        private sealed class Question1TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.FaqAnswer1Template.CreateContent();
        }

        private sealed class Question2TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.FaqAnswer2Template.CreateContent();
        }

        private sealed class Question3TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.LoadAnswer3DataTemplate();
        }

        private sealed class Question4TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.LoadAnswer4DataTemplate();
        }

        private sealed class Question5TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.LoadAnswer5DataTemplate();
        }

        private sealed class Question6TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.LoadAnswer6DataTemplate();
        }

        private sealed class Question7TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.Answer7Template.CreateContent();
        }

        private sealed class Question8TemplateLoader
        {
            internal FaqElectronicMediaSystemPage root;
            internal object LoadDataTemplate() => root.Answer8Template.CreateContent();
        }

        private static Color GetResourceColor(string key)
        {
            // The cast assumes the resource stored under key is a Color. A missing key or a value
            // of another type throws here.
            return (Color)Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // Resolves the text key through the translation extension outside XAML, passing no
            // service provider.
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static Color CreateLineSeparatorBorderColor()
        {
            // Only iOS is set. When converted to Color on other platforms, this yields the unset
            // default, so the border colour applies only on iOS.
            return new OnPlatform<Color> { iOS = GetResourceColor("LineSeprator") };
        }

        private static Image CreateImage(string source)
        {
            return new Image
            {
                Source = source,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsOpaque = true
            };
        }

        private static Frame CreateImageFrame(Image image)
        {
            return new Frame
            {
                IsClippedToBounds = true,
                CornerRadius = 15f,
                Padding = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BorderColor = CreateLineSeparatorBorderColor(),
                Content = image
            };
        }

        private static AccordionSectionView CreateQuestion(string titleKey, DataTemplate itemTemplate)
        {
            var question = new AccordionSectionView();
            question.Title = Translate(titleKey);
            // The template is set through its bindable property, so each section builds its answer
            // content from the loader above.
            question.SetValue(AccordionSectionView.ItemTemplateProperty, itemTemplate);
            return question;
        }

        private static BoxView CreateSeparator()
        {
            return new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 1d,
                Margin = new Thickness(10d, 0d, 10d, 0d),
                BackgroundColor = GetResourceColor("LineSeprator")
            };
        }
    }
}
