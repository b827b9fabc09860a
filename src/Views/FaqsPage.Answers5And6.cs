/*
 * Builds the cells for two FAQ answers in code, each a ViewCell holding a horizontal StackLayout
 * with one Label. Each template's LoadDataTemplate creates the elements, then resolves the
 * converter, the text color and the translated text through ProvideMarkupValue. It passes along a
 * chain from WithParents: the element being set, its containers, then the template's parentValues.
 * The two templates differ only in the translation key, and parentValues must be assigned before
 * LoadDataTemplate runs, since WithParents reads its Length.
 */
using System;
using System.Reflection;
using SELRIREN.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace SELRIREN.Views
{
    public partial class FaqsPage
    {
        private sealed partial class Answer5Template
        {
            /// <summary>
            /// Returns a new ViewCell on each call, so every row gets its own label, layout and
            /// name scope.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var label = new Label();
                var layout = new StackLayout();
                var cell = new ViewCell();
                var nameScope = new NameScope();
                // The name scope is attached to the cell and handed to every markup lookup below,
                // so names resolve within this cell's tree.
                NameScope.SetNameScope(cell, nameScope);
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;

                var marginBinding = new BindingExtension();
                marginBinding.Converter = (IValueConverter)ProvideMarkupValue(
                    new StaticResourceExtension { Key = "PropertyConverter" },
                    WithParents(parentValues, marginBinding, layout, cell),
                    typeof(BindingExtension).GetRuntimeProperty("Converter"),
                    nameScope);
                marginBinding.ConverterParameter = "FaqItemAnswr";
                marginBinding.Path = ".";
                // The Binding is produced only after Converter, ConverterParameter and Path are
                // set, because ProvideValue builds it from the extension's current settings; Path
                // "." hands the whole binding context to the converter.
                layout.SetBinding(View.MarginProperty, ((IMarkupExtension<BindingBase>)marginBinding).ProvideValue(null));
                layout.Padding = new Thickness(10d);
                layout.Orientation = StackOrientation.Horizontal;

                label.TextColor = (Color)ProvideMarkupValue(
                    new StaticResourceExtension { Key = "ParagraphColor" },
                    WithParents(parentValues, label, layout, cell),
                    Label.TextColorProperty,
                    nameScope);
                label.Text = (string)ProvideMarkupValue(
                    new TranslateExtension { Text = "Answer5Text" },
                    WithParents(parentValues, label, layout, cell),
                    Label.TextProperty,
                    nameScope);
                layout.Children.Add(label);
                cell.View = layout;
                return cell;
            }
        }

        /// <summary>
        /// Builds the same cell as Answer5Template, reading the "Answer6Text" translation key
        /// instead.
        /// </summary>
        private sealed class Answer6Template
        {
            internal object[] parentValues;
            internal FaqsPage root;

            internal object LoadDataTemplate()
            {
                var label = new Label();
                var layout = new StackLayout();
                var cell = new ViewCell();
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                layout.HorizontalOptions = LayoutOptions.FillAndExpand;

                var marginBinding = new BindingExtension();
                marginBinding.Converter = (IValueConverter)ProvideMarkupValue(
                    new StaticResourceExtension { Key = "PropertyConverter" },
                    WithParents(parentValues, marginBinding, layout, cell),
                    typeof(BindingExtension).GetRuntimeProperty("Converter"),
                    nameScope);
                marginBinding.ConverterParameter = "FaqItemAnswr";
                marginBinding.Path = ".";
                layout.SetBinding(View.MarginProperty, ((IMarkupExtension<BindingBase>)marginBinding).ProvideValue(null));
                layout.Padding = new Thickness(10d);
                layout.Orientation = StackOrientation.Horizontal;

                label.TextColor = (Color)ProvideMarkupValue(
                    new StaticResourceExtension { Key = "ParagraphColor" },
                    WithParents(parentValues, label, layout, cell),
                    Label.TextColorProperty,
                    nameScope);
                label.Text = (string)ProvideMarkupValue(
                    new TranslateExtension { Text = "Answer6Text" },
                    WithParents(parentValues, label, layout, cell),
                    Label.TextProperty,
                    nameScope);
                layout.Children.Add(label);
                cell.View = layout;
                return cell;
            }
        }

        private sealed partial class Answer5Template
        {
            /// <summary>
            /// Objects outside the cell, appended after the cell's own elements in every chain
            /// passed to the markup lookups.
            /// </summary>
            internal object[] parentValues;
            internal FaqsPage root;
        }

        /// <summary>
        /// Puts the targets first, innermost element to outermost, then the inherited parents:
        /// targets label, layout, cell with two parentValues give a five-item array of label,
        /// layout, cell, p0, p1.
        /// </summary>
        private static object[] WithParents(object[] parentValues, params object[] targets)
        {
            var values = new object[targets.Length + parentValues.Length];
            Array.Copy(targets, 0, values, 0, targets.Length);
            Array.Copy(parentValues, 0, values, targets.Length, parentValues.Length);
            return values;
        }

        private static object ProvideMarkupValue(IMarkupExtension extension, object[] parents, object targetProperty, INameScope nameScope)
        {
            // One provider object reports the target property, its parent chain and the name
            // scope.
            var valueTarget = new SimpleValueTargetProvider(parents, targetProperty, nameScope);
            var serviceProvider = new XamlServiceProvider();
            serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
            // Registered under both services so an extension asking for either one gets the same
            // target, parents and scope.
            serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
            return extension.ProvideValue(serviceProvider);
        }
    }
}
