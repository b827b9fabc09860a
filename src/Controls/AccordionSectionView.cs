/*
 * A collapsible section: a horizontal header row holding an icon and a bold title sits above a
 * content stack, and tapping the header switches the content between hidden and shown. The Title
 * bindable property reaches the header label through a change callback. Content is not built on
 * its own. A caller sets ItemTemplate and then calls Render, which inflates the template and
 * appends the resulting view to the content stack. Each Render call appends another copy.
 */
using SELRIREN.Helpers;
using Xamarin.Forms;

namespace SELRIREN.Controls
{
    public class AccordionSectionView : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(AccordionSectionView), null, propertyChanged: ChangeTitle);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(AccordionSectionView), default(DataTemplate));
        bool _isExpanded;
        StackLayout _content;
        Color _headerColor;
        ImageSource _collapsedIcon;
        ImageSource _expandedIcon;
        StackLayout _header;
        Image _headerIcon;
        Label _headerTitle;

        public AccordionSectionView()
        {
            // The content starts collapsed through its zero height alone. IsVisible stays true
            // until the first tap sets it.
            _content = new StackLayout
            {
                HeightRequest = 0
            };

            //here we are initialising our private object to store our state of toggle in terms of expanding and collapsing the accordion
            _isExpanded = false;
            _headerColor = Color.White;
            _collapsedIcon = ImageSource.FromFile("plus_icon.png");
            _expandedIcon = ImageSource.FromFile("minus_icon.png");

            // Background color, padding and the tap recognizer all sit on this row, so a tap
            // anywhere on the icon or the title toggles the section.
            _header = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand, Padding = new Thickness(5) };
            _headerIcon = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 30 };
            _headerTitle = new Xamarin.Forms.Label {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("064269"),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 15,
                Margin = new Thickness(0, 10, 0, 10),
                FontFamily = FontFamilyType.FontName_Bold,
            };
            _headerTitle.BackgroundColor = _headerColor;
            _headerIcon.Source = _collapsedIcon;
            _header.BackgroundColor = _headerColor;
            _header.Children.Add(_headerIcon);
            _header.Children.Add(_headerTitle);

            // Zero spacing keeps the content directly under the header, with no gap between them.
            this.Spacing = 0;
            this.Children.Add(_header);
            this.Children.Add(_content);

            _header.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    // Each branch sets the icon, height, visibility and flag together, so the four
                    // always agree after a tap.
                    if (_isExpanded)
                    {
                        _headerIcon.Source = _collapsedIcon;
                        _content.HeightRequest = 0;
                        _content.IsVisible = false;
                        _isExpanded = false;
                    }
                    else
                    {
                        _headerIcon.Source = _expandedIcon;
                        // -1 removes the explicit height request, so the content sizes to its
                        // children again.
                        _content.HeightRequest = -1;
                        _content.IsVisible = true;
                        _isExpanded = true;
                    }
                })
            });
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        static void ChangeTitle(BindableObject bindable, object oldValue, object newValue)
        {
            // These are object references, so an equal string held in a different instance still
            // passes and just sets the same text again.
            if (oldValue == newValue)
                return;

            ((AccordionSectionView)bindable).ChangeTitle();
        }
        void ChangeTitle()
        {           
            // A null Title leaves the label empty.
            _headerTitle.Text = Title;
        }

        public void Render()
        {
            // ItemTemplate must be set before this call. Its content must be a ViewCell, otherwise
            // the as-cast gives null and reading View throws.
            var content = this.ItemTemplate.CreateContent() as ViewCell;
            _content.Children.Add(content.View);
        }
    }
}
