/*
 * A transparent stack layout with top padding of 10 that holds one bold, centered title label. The
 * label's color comes from the app's TitleColor resource. Its margin is picked per platform and,
 * on iOS, by the device culture, through the local getMargin function.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELRIREN.Controls
{
    public class TitleView : StackLayout
    {
        public TitleView(string title)
        {
            Thickness getMargin()
            {

                if (Device.RuntimePlatform == Device.iOS)
                {

                    // On iOS, a device culture string without "ar" gets a 10-unit left shift; a
                    // string containing "ar" gets an 80-unit right margin instead.
                    if (!Helpers.CultureSettings.DeviceCulture.Contains("ar"))
                    {
                        return new Thickness(-10, 0, 0, 0);
                    }

                    return new Thickness(0, 0, 80, 0);


                }
                else
                {

                    // Every platform other than iOS shifts the label 100 units to the left.
                    return new Thickness(-100, 0, 0, 0);
                }

            }

            BackgroundColor = Color.Transparent;
            Padding = new Thickness(0, 10, 0, 0);
            Children.Add(new Label()
            {
                TextColor = (Color)Application.Current.Resources["TitleColor"],
                Text = title,
                FontSize = 15,
                Margin = getMargin(),
                FontFamily = Helpers.FontFamilyType.FontName_Bold,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End
            });
         
        }
    }
}
