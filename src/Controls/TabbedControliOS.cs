/*
 * A horizontally scrolling tab strip in which each tab is a button stacked over a progress bar
 * that serves as its underline. Setting ItemSource stores a list of TabBarItem and rebuilds the
 * strip, and setting SelectedTab also rebuilds it. During a rebuild, the tab whose TextName equals
 * SelectedTab is highlighted and Command runs with that name. Tapping a tab dims the previously
 * highlighted one, highlights the tapped one, runs Command, animates its underline and scrolls it
 * to the centre. previousTab and previousButton carry the highlighted pair between taps.
 */
using System;
using SELRIREN.Helpers;
using SELRIREN.Models;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Windows.Input;

namespace SELRIREN.Controls
{
    public class TabbedControliOS : ScrollView
    {
      
        /// <summary>
        /// The value is typed object, but ItemSourceChanged casts it to List&lt;TabBarItem&gt;, so
        /// a value of any other type throws InvalidCastException.
        /// </summary>
        public static readonly BindableProperty ItemSourceProperty =
           BindableProperty.Create("ItemSource", typeof(object), typeof(TabbedControliOS), null,
           BindingMode.OneWay, null, ItemSourceChanged);

        public static readonly BindableProperty CommandProperty =
        BindableProperty.Create("Command", typeof(ICommand), typeof(TabbedControliOS), null, BindingMode.OneWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly BindableProperty SelectedTabProperty =
                    BindableProperty.Create("SelectedTab", typeof(string), typeof(TabbedControliOS), null, BindingMode.OneWay, null, SelectedTabChanged);

        public object ItemSource
        {
            get { return GetValue(ItemSourceProperty); }
            set
            {
                SetValue(ItemSourceProperty, value);
            }
        }

        public string SelectedTab
        {
            get { return (string)GetValue(SelectedTabProperty); }
            set
            {
                SetValue(SelectedTabProperty, value);
            }
        }

        /// <summary>
        /// Holds the underline of the highlighted tab, and taps compare it by reference to tell a
        /// new tab from the current one.
        /// </summary>
        private ProgressBar _selectedTab;
        internal ProgressBar previousTab
        {
            get { return _selectedTab; }
            set { _selectedTab = value; }
        }

        private Button _selectedTabButton;
        internal Button previousButton
        {
            get { return _selectedTabButton; }
            set { _selectedTabButton = value; }
        }

        /// <summary>
        /// Render iterates this list, so it must be non-null whenever a rebuild runs.
        /// </summary>
        List<TabBarItem> listTabItem = new List<TabBarItem>();
        static void ItemSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Because of this reference check, editing the same list in place and assigning it
            // again does not trigger a rebuild.
            if (oldValue == newValue) return;
            var control = (TabbedControliOS)bindable;
            control.listTabItem = (List<TabBarItem>)newValue;
            control.Render();
        }

        static void SelectedTabChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A new selection rebuilds every tab instead of restyling the existing ones.
            if (oldValue == newValue) return;
            var control = (TabbedControliOS)bindable;
            control.Render();
        }
        /// <summary>
        /// Discards every tab and builds a fresh layout each time ItemSource or SelectedTab
        /// changes.
        /// </summary>
        void Render()
        {
            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            foreach (var item in listTabItem)
            {
                var tabLayoutSub = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };

                var tabButton = new EButton()
                {
                    Text = item.Text.ToString(),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(10,0,10,0),
                    TextColor = Color.White,
                    BackgroundColor = Color.Transparent,
                    Opacity = 0.5,
                    FontAttributes = FontAttributes.Bold,
                    FontSize =14,
                    FontFamily = FontFamilyType.FontName_Bold
                };
                var tabBar = new ProgressBar()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                    BackgroundColor = Color.Transparent,
                    ProgressColor = Color.FromHex("#6a2841"),
                    Progress = 1
                };
                tabLayoutSub.Children.Add(tabButton);
                tabLayoutSub.Children.Add(tabBar);
                mainLayout.Children.Add(tabLayoutSub);
                tabButton.Clicked += async (s, ea) =>
                {
                    // The old tab is dimmed only when a different tab was highlighted, so
                    // re-tapping the current tab goes straight to Command and the animation.
                    if (previousTab != null && previousTab != tabBar)
                    {
                        previousTab.ProgressColor = Color.FromHex("#6a2841");
                        previousButton.Opacity = 0.5;
                    }
                    
                    Command?.Execute(item.TextName);
                    previousTab = tabBar;
                    previousButton = tabButton;
                    tabButton.Opacity = 1;
                    
                    previousTab.ProgressColor = Color.White;
                    // The underline jumps to 0 and then fills to 1 over 200 ms, so it appears to
                    // sweep across.
                    await tabBar.ProgressTo(0, 0, Easing.Linear);
                    await tabBar.ProgressTo(1, 200, Easing.Linear);
                    await this.ScrollToAsync(tabLayoutSub, ScrollToPosition.Center, true);
                };

                // Matching uses TextName while the button shows Text. If two items share the
                // selected TextName, Command runs for each, but the last one stays highlighted.
                if (SelectedTab == item.TextName)
                {
                    previousTab = tabBar;
                    previousButton = tabButton;
                    previousTab.ProgressColor = Color.White;
                    // The bar is already at 1, so this keeps it full. The call is not awaited, so
                    // the loop is not blocked.
                    tabBar.ProgressTo(1, 200, Easing.Linear);
                    tabButton.Opacity = 1;
                    // Because this runs inside Render, every rebuild, including one caused by a
                    // new ItemSource, executes Command again for the selected tab.
                    Command?.Execute(item.TextName);
                }

            }
            // Swapping Content discards the old tabs. If no item matched SelectedTab, previousTab
            // and previousButton still refer to controls from the discarded layout.
            Content = mainLayout;
        }
    }
}
