/*
 * Builds the list cells for two FAQ answers: each loader passes its translation key to one shared
 * factory, which puts a Label inside a padded vertical StackLayout within a ViewCell. Resources
 * used for styling are looked up on the page first, then on the application.
 */
namespace SELRIREN.Views
{
    public partial class FaqElectronicMediaSystemPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqElectronicMediaSystemViewModel>
    {
        	private global::System.Object LoadAnswer3DataTemplate()
        	{
        		return CreateAnswerCell("FaqEMSAnswer3Text");
        	}
        
        	private global::System.Object LoadAnswer4DataTemplate()
        	{
        		return CreateAnswerCell("FaqEMSAnswer4Text");
        	}

        	private global::Xamarin.Forms.ViewCell CreateAnswerCell(string answerTextKey)
        	{global::Xamarin.Forms.StackLayout answerLayout = new global::Xamarin.Forms.StackLayout();
        		answerLayout.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.FillAndExpand);
        		// Path "." hands the cell's whole binding context to the "PropertyConverter"
        		// resource with parameter "FaqItemAnswr", and the result becomes the margin.
        		answerLayout.SetBinding(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Binding(".", converter: (global::Xamarin.Forms.IValueConverter)LookupStaticResource("PropertyConverter"), converterParameter: "FaqItemAnswr"));
        		answerLayout.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(10));
        		answerLayout.SetValue(global::Xamarin.Forms.StackLayout.OrientationProperty, global::Xamarin.Forms.StackOrientation.Vertical);
        		// If "ParagraphColor" resolves to null, unboxing it to Color throws.
        		answerLayout.Children.Add(new global::Xamarin.Forms.Label() {TextColor = (global::Xamarin.Forms.Color)LookupStaticResource("ParagraphColor"), Text=(global::System.String)new global::SELRIREN.Resx.TranslateExtension() { Text = answerTextKey }.ProvideValue(null)});
        		return new global::Xamarin.Forms.ViewCell() {View = answerLayout};
        	}

        	private global::System.Object LookupStaticResource(string key)
        	{
        		global::System.Object value;
        		// Page resources win, so a page key hides an application key with the same name.
        		if (Resources != null && Resources.TryGetValue(key, out value))
        			return value;
        		if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out value))
        			return value;
        		// Neither dictionary holds the key, so callers get null.
        		return null;
        	}
        }
}
