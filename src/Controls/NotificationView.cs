/*
 * Shows an icon with a red count badge pinned to the upper-right corner, using an AbsoluteLayout.
 * Count shows the badge with its own text only when that text parses as a positive integer. Icon
 * swaps the image file.
 */
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class NotificationView : AbsoluteLayout
    {
        public static readonly BindableProperty CountProperty = BindableProperty.Create(nameof(Count), typeof(string), typeof(NotificationView), default(string), propertyChanged: ChangeCount);

        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(NotificationView), default(string), propertyChanged: ChangeIcon);

        ImageSource _iconSource;

        Image _badgeIcon;

        Button _countBadge;

        public string Count
        {
            get { return (string)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        static void ChangeCount(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;

            ((NotificationView)bindable).ChangeCount();
        }

        void ChangeCount()
        {
            int number;
            // A failed parse leaves number at 0. For example, null, "abc", "0" and "-3" all hide
            // the badge, while "007" shows it with the text "007".
            int.TryParse(Count, out number);
            if (number > 0)
            {
                _countBadge.IsVisible = true;
                _countBadge.Text = Count;
            }
            else
                _countBadge.IsVisible = false;
        }

        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        static void ChangeIcon(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
                return;

            ((NotificationView)bindable).ChangeIcon();
        }

        void ChangeIcon()
        {
            // A null Icon keeps the previous source, so clearing it leaves the last image in
            // place.
            if (Icon != null)
                _iconSource = ImageSource.FromFile(Icon);

            _badgeIcon.Source = _iconSource;
        }

        public NotificationView()
        {
            _iconSource = ImageSource.FromFile("announcement_icon.png");

            _badgeIcon = new Image
            {
                Margin = new Thickness(0, 8, 0, 0)
            };

            // Until Count is first set, this badge is shown with no text, because ChangeCount has
            // not run yet.
            _countBadge = new Button
            {
                BackgroundColor = Color.Red,
                TextColor = Color.White,
                CornerRadius = 10
            };

            _badgeIcon.Source = _iconSource;

            // With PositionProportional, the point (0,1) puts the icon at the left and bottom
            // edges, while 35 by 35 stays an absolute size.
            AbsoluteLayout.SetLayoutBounds(_badgeIcon, new Rectangle(0, 1, 35, 35));
            AbsoluteLayout.SetLayoutFlags(_badgeIcon, AbsoluteLayoutFlags.PositionProportional);

            // The point (1,0) puts the 20 by 20 badge at the right and top edges, over the icon's
            // corner.
            AbsoluteLayout.SetLayoutBounds(_countBadge, new Rectangle(1, 0, 20, 20));
            AbsoluteLayout.SetLayoutFlags(_countBadge, AbsoluteLayoutFlags.PositionProportional);

            Children.Add(_badgeIcon);
            // Added after the icon, so it is drawn on top of it.
            Children.Add(_countBadge);
        }
    }
}
