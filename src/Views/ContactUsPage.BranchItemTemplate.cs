/*
 * Builds the row layout for one branch entry: a round branch icon beside the branch name, with the
 * email and mobile number on a line below. The name, email and number labels take their text from
 * bindings on the row's item, and all colours come from resource keys rather than fixed values.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
namespace SELRIREN.Views
{
    public partial class ContactUsPage : MvxContentPage<ViewModels.ContactUsViewModel>
    {
        private sealed partial class BranchItemTemplate
        {
            /// <summary>
            /// Each call creates a new set of views, so no element is shared between rows; the cell
            /// is returned typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // IsEnabled is false so the icon does not respond to taps, and a CornerRadius of
                // half the 40 width rounds its ends.
                var branchIcon = new ImageButton
                {
                    Source = "icon_branch.png",
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Padding = new Thickness(10),
                    IsEnabled = false,
                    CornerRadius = 20,
                    WidthRequest = 40
                };
                // A dynamic resource is looked up by key and follows later changes to that
                // resource, so the icon background tracks the current theme value.
                branchIcon.SetDynamicResource(VisualElement.BackgroundColorProperty, "LogoPrimary");

                var branchNameLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 15
                };
                // The binding path is resolved against the cell's BindingContext, which the
                // ViewCell passes down to this label.
                branchNameLabel.SetBinding(Label.TextProperty, "BranchName");
                branchNameLabel.SetDynamicResource(Label.TextColorProperty, "LogoViolet");

                var emailLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 12
                };
                // Binding paths are matched by name against the row's item; "EmailId" and "MobNo"
                // must keep this exact spelling or the label stays empty.
                emailLabel.SetBinding(Label.TextProperty, "EmailId");
                emailLabel.SetDynamicResource(Label.TextColorProperty, "ParagraphColor");

                var mobileLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    LineBreakMode = LineBreakMode.NoWrap,
                    FontSize = 12
                };
                mobileLabel.SetBinding(Label.TextProperty, "MobNo");
                mobileLabel.SetDynamicResource(Label.TextColorProperty, "ParagraphColor");

                // StartAndExpand on the email and EndAndExpand on the mobile label share the spare
                // width, keeping the number at the right edge.
                var contactRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                contactRow.Children.Add(emailLabel);
                contactRow.Children.Add(mobileLabel);

                // The 5-unit left margin separates the text from the icon.
                var detailsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                detailsLayout.Children.Add(branchNameLabel);
                detailsLayout.Children.Add(contactRow);

                var rootLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 10),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                rootLayout.Children.Add(branchIcon);
                rootLayout.Children.Add(detailsLayout);

                // The ViewCell wraps the layout so the whole row receives the item as its binding
                // context.
                return new ViewCell { View = rootLayout };
            }
        }
    }
}
