/*
 * Builds the row cell for answer seven of an age-classification FAQ list: a vertical StackLayout
 * holding one Label, all inside a ViewCell. CreateTemplateServiceProvider supplies each markup
 * extension with its target object, the chain of parent objects, the target property, the XML
 * prefixes and a source position. LoadDataTemplate looks up two static resources and one
 * translated text through such providers. The converter has to be assigned before the Margin
 * binding is produced. The parentValues field must be set before any call.
 */
using System;
using System.Linq;

namespace SELRIREN.Views
{
	public partial class FaqAgeClassificationPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqAgeClassificationViewModel> {

		/// <summary>
		/// Packs the context one markup extension needs into a new provider. targets lists the
		/// object being set first, then its ancestors outward, which is the order resource lookups
		/// walk.
		/// </summary>
		static global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider CreateTemplateServiceProvider (object[] targets, object targetProperty, global::Xamarin.Forms.Internals.INameScope nameScope, int line, int column)
		{
			var serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider ();
			// Registered under two interfaces, so an extension asking for either its target or the
			// name scope gets the same object.
			var valueTarget = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider (targets, targetProperty, nameScope);
			serviceProvider.Add (typeof (global::Xamarin.Forms.Xaml.IProvideValueTarget), valueTarget);
			serviceProvider.Add (typeof (global::Xamarin.Forms.Xaml.IReferenceProvider), valueTarget);
			var namespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver ();
			namespaces.Add ("", "http://xamarin.com/schemas/2014/forms");
			namespaces.Add ("x", "http://schemas.microsoft.com/winfx/2009/xaml");
			namespaces.Add ("mcf", "clr-namespace:MvvmCross.Forms.Views;assembly=MvvmCross.Forms");
			namespaces.Add ("viewModels", "clr-namespace:SELRIREN.ViewModels");
			namespaces.Add ("i18n", "clr-namespace:SELRIREN.Resx");
			namespaces.Add ("ctrl", "clr-namespace:SELRIREN.Controls");
			namespaces.Add ("cnvrtr", "clr-namespace:SELRIREN.Converters");
			// Prefixes mapped above let type names in the markup resolve; a clr-namespace without
			// an assembly resolves against this page's assembly.
			serviceProvider.Add (typeof (global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver (namespaces, typeof (FaqAgeClassificationPage).Assembly));
			// Attaches the given position so errors thrown by the extension point back to the
			// markup that caused them.
			serviceProvider.Add (typeof (global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider (new global::Xamarin.Forms.Xaml.XmlLineInfo (line, column)));
			return serviceProvider;
		}

		private sealed partial class AnswerSevenTemplate {
			internal object LoadDataTemplate ()
			{
				var __resourceProvider = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				var __valueProvider = new global::Xamarin.Forms.Xaml.BindingExtension ();
				var __resourceProvider2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				var __valueProvider2 = new global::SELRIREN.Resx.TranslateExtension ();
				global::Xamarin.Forms.Label r_ControlTemplate_1 = new global::Xamarin.Forms.Label ();
				global::Xamarin.Forms.StackLayout r_ControlTemplate_0 = new global::Xamarin.Forms.StackLayout () {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				};
				global::Xamarin.Forms.ViewCell ViewCell_2 = new global::Xamarin.Forms.ViewCell ();
				global::Xamarin.Forms.Internals.NameScope __ns = new global::Xamarin.Forms.Internals.NameScope ();
				// Each cell gets its own name scope, so names inside one row cannot clash with the
				// page's names or with other rows.
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (ViewCell_2, __ns);
				__resourceProvider.Key = "PropertyConverter";
				// The target chain starts at the binding object and ends with parentValues,
				// letting the lookup reach dictionaries held by the page or its parents; a key
				// found in no dictionary makes ProvideValue throw.
				var __resourceConverter = __resourceProvider.ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {__valueProvider, r_ControlTemplate_0, ViewCell_2}.Concat (parentValues).ToArray (), global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty (typeof (global::Xamarin.Forms.Xaml.BindingExtension), "Converter"), __ns, 161, 41));
				// Must come before the binding is produced, because the binding takes its
				// converter from this property when ProvideValue runs.
				__valueProvider.Converter = (global::Xamarin.Forms.IValueConverter)__resourceConverter;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__resourceConverter, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 161, 41);
				__valueProvider.ConverterParameter = "FaqItemAnswr";
				// A path of "." binds to the row's whole binding context item, which the converter
				// receives along with the "FaqItemAnswr" parameter.
				__valueProvider.Path = ".";
				// No service provider is passed, because every setting of the binding is already
				// assigned.
				var __value = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__valueProvider).ProvideValue ((global::System.IServiceProvider)null);
				// The cell's outer spacing comes from the converted binding, while the padding
				// below stays fixed at 10 on every side.
				r_ControlTemplate_0.SetBinding (global::Xamarin.Forms.View.MarginProperty, __value);
				r_ControlTemplate_0.Padding = new global::Xamarin.Forms.Thickness (10);
				r_ControlTemplate_0.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				__resourceProvider2.Key = "ParagraphColor";
				var __resourceConverter2 = __resourceProvider2.ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {r_ControlTemplate_1, r_ControlTemplate_0, ViewCell_2}.Concat (parentValues).ToArray (), global::Xamarin.Forms.Label.TextColorProperty, __ns, 165, 45));
				// The cast throws if the "ParagraphColor" resource holds anything other than a
				// Color.
				r_ControlTemplate_1.TextColor = (global::Xamarin.Forms.Color)__resourceConverter2;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__resourceConverter2, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 165, 45);
				__valueProvider2.Text = "FaqAgeAnswer7Text";
				var __valueConverter2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__valueProvider2).ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {r_ControlTemplate_1, r_ControlTemplate_0, ViewCell_2}.Concat (parentValues).ToArray (), global::Xamarin.Forms.Label.TextProperty, __ns, 166, 45));
				// The translated text is cast to string; a null result leaves the label without
				// text.
				r_ControlTemplate_1.Text = (string)__valueConverter2;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__valueConverter2, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 166, 45);
				r_ControlTemplate_0.Children.Add (r_ControlTemplate_1);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (r_ControlTemplate_1, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 164, 42);
				// Each call builds new controls, so every row that uses this template gets its own
				// cell.
				ViewCell_2.View = r_ControlTemplate_0;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (r_ControlTemplate_0, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 159, 38);
				return ViewCell_2;
			}
		}
	}
}
