/*
 * A Label that shows a shortened copy of a bound string. Setting TextString (backed by this
 * class's own TextProperty, not Label's) runs ChangeText, which writes the first CharLength
 * characters into the inherited Label.Text and may append "...". CharLength and IsTruncate are
 * read only at that moment, so changing them alone does not update the shown text until TextString
 * changes again.
 */
using System;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class MultiLineTruncateLabel : Label
    {
        public static readonly BindableProperty TextProperty =
          BindableProperty.Create("Text", typeof(string), typeof(MultiLineTruncateLabel), null,
          BindingMode.TwoWay, propertyChanged: ChangeText);

        /// <summary>
        /// CharLength and IsTruncate are strings that are parsed later. They must hold an integer
        /// and "true" or "false"; an unset IsTruncate counts as "false".
        /// </summary>
        public static BindableProperty CharLengthProperty =
                BindableProperty.Create("CharLength", typeof(string), typeof(MultiLineTruncateLabel), null, BindingMode.TwoWay);
        public static BindableProperty IsTruncateProperty =
                BindableProperty.Create("IsTruncate", typeof(string), typeof(MultiLineTruncateLabel), null, BindingMode.TwoWay);

        public string IsTruncate
        {
            get { return (string)GetValue(IsTruncateProperty); }
            set { SetValue(IsTruncateProperty, value); }
        }

        public string CharLength
        {
            get { return (string)GetValue(CharLengthProperty); }
            set { SetValue(CharLengthProperty, value); }
        }

        public string TextString
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        static void ChangeText(BindableObject bindable, object oldValue, object newValue)
        {
            // This compares the boxed objects by reference, so an equal string held in a different
            // instance still runs ChangeText.
            if (oldValue == newValue)
                return;

            (bindable as MultiLineTruncateLabel).ChangeText();
        }

        void ChangeText()
        {
            if (!string.IsNullOrEmpty(TextString) && !string.IsNullOrEmpty(CharLength))
            {
                // Min keeps Substring in range. For example, "Hello world" with CharLength "5"
                // gives "Hello", and "Hi" with "5" gives Min(2, 5) = 2, so "Hi".
                Text = TextString.Substring(0, Math.Min(TextString.Length, Int32.Parse(CharLength)));

                // The ellipsis is added even when nothing was cut, so "Hi" becomes "Hi...". The
                // parse ignores case, so "True" also counts.
                if (Convert.ToBoolean(IsTruncate))
                {
                    Text += "...";
                }
            }
            else
            {
                // Reached when TextString is null or empty, or CharLength is unset. The whole
                // string, or null, is shown as it is.
                Text = TextString;
            }
        }

        public MultiLineTruncateLabel()
        {
            // Default look set once per instance; values set later in XAML or code replace it.
            TextColor = Color.FromHex("064269");
            HorizontalOptions = LayoutOptions.StartAndExpand;
            HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start;
        }
    }
}
