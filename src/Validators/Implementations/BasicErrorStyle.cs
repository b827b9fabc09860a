/*
 * Shows a validation message as a red Label placed directly after the checked view in its
 * StackLayout parent, and hides it when the error clears. The label's StyleId is set to the view's
 * Id, so repeated calls reuse one label.
 */
using SELRIREN.Validators.Contracts;
using Xamarin.Forms;

namespace SELRIREN.Validators.Implementations
{
    public class BasicErrorStyle : IErrorStyle
    {
        public void ShowError(View view, string message)
        {
            // The view must sit directly in a StackLayout; any other parent leaves this null.
            StackLayout parentStackLayout = view.Parent as StackLayout;

            int parentIndex = parentStackLayout.Children.IndexOf(view);
            if (parentIndex + 1 < parentStackLayout.Children.Count)
            {
                View followingView = parentStackLayout.Children[parentIndex + 1];
                string followingViewId = view.Id.ToString();
                if (followingView.StyleId == followingViewId)
                {
                    ((Label)followingView).Text = message;
                    followingView.IsVisible = true;
                    return;
                }
            }

            // Reached when no tagged label follows the view, including when the view is the last
            // child.
            parentStackLayout.Children.Insert(parentIndex + 1, new Label { Text = message, StyleId = view.Id.ToString(), TextColor = Color.Red, FontSize = 10, HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start });
        }

        public void RemoveError(View view)
        {
            StackLayout parentStackLayout = view.Parent as StackLayout;

            int parentIndex = parentStackLayout.Children.IndexOf(view);
            if (parentIndex + 1 < parentStackLayout.Children.Count)
            {
                View followingView = parentStackLayout.Children[parentIndex + 1];
                string followingViewId = view.Id.ToString();
                // Hidden rather than removed, so the next ShowError finds and reuses the label.
                if (followingView.StyleId == followingViewId)
                    followingView.IsVisible = false;
            }
        }
    }
}
