/*
 * Builds a radio-button group offering a five-step satisfaction rating, from extremely satisfied
 * down to very dissatisfied. Each button shows a localized label from the app resources but
 * carries a fixed English Value, so the selected value does not depend on the display language.
 * All five share the same colors, text size and regular font.
 */
using SELRIREN.Helpers;
using SELRIREN.Resx;
using Plugin.InputKit.Shared.Controls;
using RadioButton = Plugin.InputKit.Shared.Controls.RadioButton;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class FeedBackGroup : RadioButtonGroupView
    {
        public FeedBackGroup()
        {
            // Buttons are added from most to least satisfied, and this Add order sets their order
            // in the group.
            Children.Add(new RadioButton { Text = AppResources.ExtremelySatisfiedLabel, Value = "Extremely satisfied", Color = Color.FromHex("#36838c"), TextFontSize = 14, TextColor = Color.FromHex("#8f91ad"), FontFamily = FontFamilyType.FontName_Regular });
            Children.Add(new RadioButton { Text = AppResources.VerySatisfiedLabel, Value = "Very satisfied", Color = Color.FromHex("#36838c"), TextFontSize = 14, TextColor = Color.FromHex("#8f91ad"), FontFamily = FontFamilyType.FontName_Regular });
            Children.Add(new RadioButton { Text = AppResources.SatisfiedLabel, Value = "Satisfied", Color = Color.FromHex("#36838c"), TextFontSize = 14, TextColor = Color.FromHex("#8f91ad"), FontFamily = FontFamilyType.FontName_Regular });
            Children.Add(new RadioButton { Text = AppResources.DissatisfiedLabel, Value = "Dissatisfied", Color = Color.FromHex("#36838c"), TextFontSize = 14, TextColor = Color.FromHex("#8f91ad"), FontFamily = FontFamilyType.FontName_Regular });
            // Editing a Value string changes what a selection yields, while Text only changes the
            // displayed label.
            Children.Add(new RadioButton { Text = AppResources.VeryDissatisfiedLabel, Value = "Very dissatisfied", Color = Color.FromHex("#36838c"), TextFontSize = 14, TextColor = Color.FromHex("#8f91ad"), FontFamily = FontFamilyType.FontName_Regular });
        }
    }
}
