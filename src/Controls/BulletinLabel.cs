/*
 * Shows a single bullet point: a small bullet image followed by bold grey text, laid out side by
 * side. Changing either the Text or the FontFamily bindable property calls Render, which throws
 * away the current children and builds the image and label again from both property values.
 * Nothing is drawn until one of these properties changes.
 */
using System;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class BulletinLabel : StackLayout
    {       

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BulletinLabel), null, BindingMode.OneWay, null, TextChanged);

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(BulletinLabel), null, BindingMode.OneWay, null, FontFamilyChanged);

        private static void TextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // This compares object references, so two equal strings that are separate instances
            // still pass and cause a re-render.
            if (oldValue == newValue)
                return;

            var v = (BulletinLabel)bindable;
            v.Text = (string)newValue;
            v.Render();
        }

        private static void FontFamilyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;

            var v = (BulletinLabel)bindable;
            v.FontFamily = (string)newValue;
            v.Render();
        }

        /// <summary>
        /// Render reads both Text and FontFamily each time, so a change to either property produces
        /// a complete, consistent pair of child views.
        /// </summary>
        private void Render()
        {
            // Children are cleared first so that repeated renders replace the bullet and label
            // instead of adding more pairs.
            this.Children.Clear();
            this.Spacing = 0;

            var bullet = new Image
            {
                WidthRequest = 10,
                BackgroundColor = Color.Transparent,
                Source = "icon_bulletin.png",
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5)
            };           

            var label = new Label
            {
                Text = this.Text?.Trim(),
                TextColor = Color.FromHex("#78787a"),
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start
            };

            // A null FontFamily falls back to the helper's bold font, so text is never shown in
            // the platform's default font.
            if (this.FontFamily == null)
                label.FontFamily = Helpers.FontFamilyType.FontName_Bold;
            else
                label.FontFamily = this.FontFamily;

            this.Orientation = StackOrientation.Horizontal;
            this.Children.Add(bullet);
            this.Children.Add(label);
        }
    }
}
