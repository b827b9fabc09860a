/*
 * Builds the row cell for answer eight in the same way as answer seven: a vertical StackLayout
 * with padding 10, whose Margin is bound to the row item through the "PropertyConverter" resource,
 * holding one Label colored by "ParagraphColor" and filled with the "FaqAgeAnswer8Text"
 * translation. The file also declares the parentValues and root fields of AnswerSevenTemplate.
 * parentValues must be assigned before LoadDataTemplate is called on either template.
 */
using System;
using System.Linq;

namespace SELRIREN.Views
{
	public partial class FaqAgeClassificationPage : global::MvvmCross.Forms.Views.MvxContentPage<global::SELRIREN.ViewModels.FaqAgeClassificationViewModel> {

		private sealed class AnswerEightTemplate {
			/// <summary>
			/// Ancestors outside the cell, appended after the cell's own objects in every target
			/// chain; if it is null, the Concat calls in LoadDataTemplate throw
			/// ArgumentNullException.
			/// </summary>
			internal object[] parentValues;

			internal FaqAgeClassificationPage root;

			/// <summary>
			/// Takes no arguments, so the fields are assigned after construction and before the
			/// first LoadDataTemplate call.
			/// </summary>
			public AnswerEightTemplate () {}

			/// <summary>
			/// Returns a new ViewCell on each call. The Margin binding's converter has to be
			/// assigned before the binding is produced, and the label is added to the layout only
			/// once its color and text are set.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var __resourceProvider = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				var __valueProvider = new global::Xamarin.Forms.Xaml.BindingExtension ();
				var __resourceProvider2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension ();
				var __valueProvider2 = new global::SELRIREN.Resx.TranslateExtension ();
				global::Xamarin.Forms.Label r_ControlTemplate_2 = new global::Xamarin.Forms.Label ();
				global::Xamarin.Forms.StackLayout r_ControlTemplate_1 = new global::Xamarin.Forms.StackLayout () {
					HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
				};
				global::Xamarin.Forms.ViewCell ViewCell_3 = new global::Xamarin.Forms.ViewCell ();
				global::Xamarin.Forms.Internals.NameScope __ns = new global::Xamarin.Forms.Internals.NameScope ();
				global::Xamarin.Forms.Internals.NameScope.SetNameScope (ViewCell_3, __ns);
				__resourceProvider.Key = "PropertyConverter";
				// The lookup starts at the binding object and walks outward through the layout,
				// the cell and parentValues to find the converter resource.
				var __resourceConverter = __resourceProvider.ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {__valueProvider, r_ControlTemplate_1, ViewCell_3}.Concat (parentValues).ToArray (), global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty (typeof (global::Xamarin.Forms.Xaml.BindingExtension), "Converter"), __ns, 181, 41));
				__valueProvider.Converter = (global::Xamarin.Forms.IValueConverter)__resourceConverter;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__resourceConverter, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 181, 41);
				__valueProvider.ConverterParameter = "FaqItemAnswr";
				__valueProvider.Path = ".";
				var __value = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)__valueProvider).ProvideValue ((global::System.IServiceProvider)null);
				// With path "." the converter receives the whole row item together with the
				// "FaqItemAnswr" parameter and returns the margin.
				r_ControlTemplate_1.SetBinding (global::Xamarin.Forms.View.MarginProperty, __value);
				r_ControlTemplate_1.Padding = new global::Xamarin.Forms.Thickness (10);
				r_ControlTemplate_1.Orientation = global::Xamarin.Forms.StackOrientation.Vertical;
				__resourceProvider2.Key = "ParagraphColor";
				var __resourceConverter2 = __resourceProvider2.ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {r_ControlTemplate_2, r_ControlTemplate_1, ViewCell_3}.Concat (parentValues).ToArray (), global::Xamarin.Forms.Label.TextColorProperty, __ns, 185, 45));
				// The cast throws if the resource found is not a Color.
				r_ControlTemplate_2.TextColor = (global::Xamarin.Forms.Color)__resourceConverter2;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__resourceConverter2, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 185, 45);
				__valueProvider2.Text = "FaqAgeAnswer8Text";
				var __valueConverter2 = ((global::Xamarin.Forms.Xaml.IMarkupExtension)__valueProvider2).ProvideValue (CreateTemplateServiceProvider (new global::System.Object[] {r_ControlTemplate_2, r_ControlTemplate_1, ViewCell_3}.Concat (parentValues).ToArray (), global::Xamarin.Forms.Label.TextProperty, __ns, 186, 45));
				// A null translation leaves the label with no text.
				r_ControlTemplate_2.Text = (string)__valueConverter2;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (__valueConverter2, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 186, 45);
				r_ControlTemplate_1.Children.Add (r_ControlTemplate_2);
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (r_ControlTemplate_2, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 184, 42);
				ViewCell_3.View = r_ControlTemplate_1;
				global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo (r_ControlTemplate_1, new global::System.Uri("/Users/developer/Desktop/Work/RENVOFEN/Project/selriren/SELRIREN/SELRIREN/Views/FaqAgeClassificationPage.xaml", global::System.UriKind.Relative), 179, 38);
				return ViewCell_3;
			}
		}

		private sealed partial class AnswerSevenTemplate {
			/// <summary>
			/// Ancestors outside the cell that LoadDataTemplate in AnswerSevenTemplate appends to
			/// every target chain; it must be non-null before that method runs.
			/// </summary>
			internal object[] parentValues;

			internal FaqAgeClassificationPage root;

			/// <summary>
			/// Takes no arguments; parentValues has to be assigned after construction and before
			/// LoadDataTemplate is called.
			/// </summary>
			public AnswerSevenTemplate () {}
		}
	}
}
