// Replacement of Plugin.InputKit's radio buttons (package Plugin.InputKit, not served here): a group
// whose SelectedItem is the Value of the radio button last tapped in it.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object),
            typeof(RadioButtonGroupView), null, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Check(n));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton button) button.Clicked += (s, e) => SelectedItem = button.Value;
        }

        void Check(object value)
        {
            foreach (var button in Children.OfType<RadioButton>())
                button.IsChecked = value != null && Equals(button.Value, value);
        }
    }

    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), null);
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay);

        /// <summary>
        /// Only this label is drawn; InputKit's radio button also draws the circle that Color
        /// tints, so Color changes nothing here.
        /// </summary>
        readonly Label _label = new Label();

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            _label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Children.Add(_label);
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Clicked?.Invoke(this, EventArgs.Empty)) });
        }

        public event EventHandler Clicked;

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public object Value { get; set; }
        public Color Color { get; set; }
        public Color TextColor { get => _label.TextColor; set => _label.TextColor = value; }
        public double TextFontSize { get => _label.FontSize; set => _label.FontSize = value; }
        public string FontFamily { get => _label.FontFamily; set => _label.FontFamily = value; }
    }
}
