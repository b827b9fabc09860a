// Stands in for Xamarin.Forms' Android renderer, without laying anything out: it knows which pages
// are on screen (the main page and what it shows, the Forms modal on top, the dialog-like popup on
// top of that), sends them Appearing and Disappearing as they come and go, and prints the screen as
// text, keeping what can be tapped or typed into for the phone's commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SELRIREN.Stubs.Device
{
    enum Region { Dialog, Popup, Menu, Page }

    /// <summary>Kinds of tap targets, in the order a tap looks for them within a region.</summary>
    enum Kind { Button, Tappable, Toolbar, Row }

    sealed class Target
    {
        public Region Region;
        public Kind Kind;
        public string Text;
        /// <summary>The printed texts it is made of (a tappable view's lines); a tap matches any of them.</summary>
        public List<string> Texts;
        public bool Enabled = true;
        public Action Act;
        public List<Target> Inner;
    }

    sealed class Field
    {
        public Region Region;
        public string Name;
        public string Label;
        public bool Enabled = true;
        public Action<string> Set;
    }

    sealed class Rendering
    {
        public string Text;
        public List<Target> Targets = new List<Target>();
        public List<Field> Fields = new List<Field>();
    }

    sealed class Screen
    {
        readonly Phone _phone;
        List<Page> _shown = new List<Page>();
        readonly ConditionalWeakTable<Element, Dictionary<object, (DataTemplate, View)>> _rows =
            new ConditionalWeakTable<Element, Dictionary<object, (DataTemplate, View)>>();
        readonly ConditionalWeakTable<ListView, Dictionary<object, Cell>> _cells =
            new ConditionalWeakTable<ListView, Dictionary<object, Cell>>();

        public Screen(Phone phone)
        {
            _phone = phone;
        }

        static Application App => Application.Current;

        /// <summary>The Forms modal on top, else the main page.</summary>
        static Page Root
        {
            get
            {
                var modals = App?.NavigationProxy?.ModalStack;
                return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : App?.MainPage;
            }
        }

        Page PopUp => _phone.PopUps.Pages.Count > 0 ? _phone.PopUps.Pages[_phone.PopUps.Pages.Count - 1] : null;

        /// <summary>The page and the pages it shows: drawer (when open) and detail, current page of a navigation or tabbed page.</summary>
        static void Chain(Page page, List<Page> into, bool withMenu = true)
        {
            if (page == null || into.Contains(page)) return;
            into.Add(page);
            if (page is FlyoutPage flyout)
            {
                if (withMenu && flyout.IsPresented) Chain(flyout.Flyout, into);
                Chain(flyout.Detail, into, withMenu);
            }
            else if (page is IPageContainer<Page> container)
                Chain(container.CurrentPage, into, withMenu);
        }

        public List<Page> VisiblePages()
        {
            var pages = new List<Page>();
            Chain(Root, pages);
            Chain(PopUp, pages);
            return pages;
        }

        /// <summary>
        /// The renderer's part in the page lifecycle: pages that left the screen get Disappearing (inner
        /// first), pages that came on it get Appearing (outer first), until nothing changes.
        /// </summary>
        public void UpdateLifecycle()
        {
            // Android's renderer sends Appearing and Disappearing as each page's view is attached
            // or detached. Here the visible pages are compared again after every round of events,
            // so a handler that pushes or pops a page is followed. After ten rounds the loop
            // stops, even if the pages are still changing.
            for (var round = 0; round < 10; round++)
            {
                var now = VisiblePages();
                var gone = _shown.Where(p => !now.Contains(p)).Reverse().ToList();
                var come = now.Where(p => !_shown.Contains(p)).ToList();
                if (gone.Count == 0 && come.Count == 0)
                {
                    LoadWebViews(now);
                    return;
                }
                _shown = now;
                foreach (var page in gone) _phone.Guard(page.SendDisappearing);
                foreach (var page in come)
                {
                    // Forms sets IsPlatformEnabled when a renderer is attached to the element.
                    // With no renderers here, it is set on each page as that page comes on screen,
                    // and it is never cleared when the page leaves.
                    page.IsPlatformEnabled = true;
                    _phone.Guard(page.SendAppearing);
                }
            }
        }

        readonly ConditionalWeakTable<WebView, WebViewSource> _loaded = new ConditionalWeakTable<WebView, WebViewSource>();
        readonly ConditionalWeakTable<SELRIREN.Controls.HBWebView, string> _loadedDocuments = new ConditionalWeakTable<SELRIREN.Controls.HBWebView, string>();

        /// <summary>
        /// The renderer's part in a web view's loading: a web view on screen with a new source goes to
        /// it, Navigating then Navigated with its address (an HTML source's base URL), as Android's does.
        /// The app's HBWebView (src/Droid/Controls/HBWebViewRenderer.cs) loads the document it holds
        /// the same way; no script runs here.
        /// </summary>
        void LoadWebViews(List<Page> pages)
        {
            var views = new List<Element>();
            void Find(Element element)
            {
                if (element is WebView || element is SELRIREN.Controls.HBWebView) views.Add(element);
                foreach (var child in ((IElementController)element).LogicalChildren) Find(child);
            }
            pages.ForEach(Find);
            foreach (var hybrid in views.OfType<SELRIREN.Controls.HBWebView>())
            {
                if (hybrid.Uri == null || (_loadedDocuments.TryGetValue(hybrid, out var document) && document == hybrid.Uri)) continue;
                _loadedDocuments.AddOrUpdate(hybrid, hybrid.Uri);
                _phone.Guard(() => hybrid.InvokeNavigating());
                _phone.Guard(() => hybrid.InvokeNavigated());
            }
            foreach (var web in views.OfType<WebView>())
            {
                var source = web.Source;
                if (source == null || (_loaded.TryGetValue(web, out var last) && last == source)) continue;
                _loaded.AddOrUpdate(web, source);
                var url = source is UrlWebViewSource address ? address.Url : (source as HtmlWebViewSource)?.BaseUrl;
                var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url);
                // Android's web view fetches the page and reports the outcome, failure included.
                // Here nothing is fetched: unless a Navigating handler cancels, Navigated always
                // follows with Success. A view is sent these events again only when its source is
                // not the one last loaded for it.
                _phone.Guard(() => ((IWebViewController)web).SendNavigating(navigating));
                if (!navigating.Cancel)
                    _phone.Guard(() => ((IWebViewController)web).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success)));
            }
        }

        // ------------------------------------------------------------------ the printed screen

        public Rendering Render()
        {
            var printer = new Printer(this);
            var root = Root;
            var chain = new List<Page>();
            Chain(root, chain, withMenu: false);
            var front = chain.LastOrDefault();
            var navigation = chain.OfType<NavigationPage>().LastOrDefault();
            var depth = navigation?.Navigation.NavigationStack.Count ?? 1;
            var title = front?.Title;
            var header = front == null ? "=== (no page) ===" :
                "=== " + (string.IsNullOrWhiteSpace(title) ? "" : title.Trim() + " ") + "(" + front.GetType().Name + ", depth " + depth + ") ===";
            printer.Line(header);

            var sections = 0;
            var dialog = _phone.Dialogs.LastOrDefault();
            if (dialog != null)
            {
                sections++;
                printer.PrintDialog(dialog, _phone);
            }
            var popup = PopUp;
            if (popup != null)
            {
                sections++;
                printer.Section("popup", Region.Popup);
                var popupChain = new List<Page>();
                Chain(popup, popupChain);
                printer.PrintPages(popupChain);
            }
            var flyout = chain.OfType<FlyoutPage>().FirstOrDefault(f => f.IsPresented && f.Flyout != null);
            if (flyout != null)
            {
                sections++;
                printer.Section("menu", Region.Menu);
                var menuChain = new List<Page>();
                Chain(flyout.Flyout, menuChain);
                printer.PrintPages(menuChain);
            }
            if (sections > 0) printer.Section("page", Region.Page);
            else printer.Region = Region.Page;
            printer.PrintPages(chain);
            return printer.Finish();
        }

        readonly HashSet<string> _viewErrors = new HashSet<string>();

        /// <summary>An error while making a view, printed once (the screen is made more than once per command).</summary>
        internal void ViewError(Exception error)
        {
            if (_viewErrors.Add(error.GetType().FullName + error.Message)) _phone.ReportError(error);
        }

        readonly ConditionalWeakTable<Element, object> _rendered = new ConditionalWeakTable<Element, object>();

        /// <summary>
        /// What the app's own Android renderers do when a view first gets its renderer: the accordion
        /// section's renderer (src/Droid/Controls/AccordionSectionViewRenderer.cs) calls its Render().
        /// </summary>
        internal void FirstShown(Element element)
        {
            if (element is SELRIREN.Controls.AccordionSectionView section && !_rendered.TryGetValue(element, out _))
            {
                _rendered.Add(element, null);
                section.Render();
            }
        }

        /// <summary>
        /// A list's cell for the item, kept as a renderer keeps its rows: a list that recycles its cells
        /// makes a new one each time it is asked.
        /// </summary>
        internal Cell RowCell(ListView list, object item, Func<Cell> make)
        {
            if (list.CachingStrategy == ListViewCachingStrategy.RetainElement) return make();
            var cells = _cells.GetOrCreateValue(list);
            var key = item ?? "";
            if (!cells.TryGetValue(key, out var cell)) cells[key] = cell = make();
            return cell;
        }

        /// <summary>The content made from an items control's template for the item, kept as a renderer keeps its rows.</summary>
        internal View RowContent(Element control, DataTemplate template, object item)
        {
            var rows = _rows.GetOrCreateValue(control);
            var key = item ?? "";
            if (rows.TryGetValue(key, out var kept) && kept.Item1 == template) return kept.Item2;
            View view;
            if (template == null) view = new Label { Text = item?.ToString() };
            else
            {
                var content = template.SelectDataTemplate(item, control).CreateContent();
                view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            }
            view.BindingContext = item;
            view.Parent = control;
            rows[key] = (template, view);
            return view;
        }
    }

    /// <summary>Walks what is visible and writes the lines, the tap targets and the fields.</summary>
    sealed class Printer
    {
        readonly Screen _screen;
        readonly List<string> _lines = new List<string>();
        readonly Rendering _rendering = new Rendering();
        int _rowCount;
        string _lastLabel;
        public Region Region;

        public Printer(Screen screen)
        {
            _screen = screen;
        }

        List<Target> Targets => _rendering.Targets;
        List<Field> Fields => _rendering.Fields;

        public void Line(string text) => _lines.Add(text);

        public void Section(string name, Region region)
        {
            Line("== " + name + " ==");
            Region = region;
            _lastLabel = null;
        }

        public Rendering Finish()
        {
            _rendering.Text = string.Join(Environment.NewLine, _lines);
            return _rendering;
        }

        Target AddTarget(Kind kind, string text, bool enabled, Action act)
        {
            var target = new Target { Region = Region, Kind = kind, Text = text ?? "", Enabled = enabled, Act = act };
            Targets.Add(target);
            return target;
        }

        static string Mark(bool enabled) => enabled ? "" : "~";

        // ---------------------------------------------------------------- dialogs

        public void PrintDialog(object dialog, Phone phone)
        {
            if (dialog is AlertArguments alert)
            {
                Section("alert", Region.Dialog);
                Text(alert.Title);
                Text(alert.Message);
                if (alert.Accept != null)
                {
                    Line("(" + alert.Accept + ")");
                    AddTarget(Kind.Button, alert.Accept, true, () => phone.Answer(alert, true));
                }
                if (alert.Cancel != null)
                {
                    Line("(" + alert.Cancel + ")");
                    AddTarget(Kind.Button, alert.Cancel, true, () => phone.Answer(alert, false));
                }
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                Section("action sheet", Region.Dialog);
                Text(sheet.Title);
                var choices = (sheet.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null).ToList();
                if (sheet.Destruction != null) choices.Add(sheet.Destruction);
                if (sheet.Cancel != null) choices.Add(sheet.Cancel);
                foreach (var choice in choices)
                {
                    Line("(" + choice + ")");
                    AddTarget(Kind.Button, choice, true, () => phone.Answer(sheet, choice));
                }
            }
        }

        // ---------------------------------------------------------------- pages

        /// <summary>A chain of pages: toolbar items and tabs of the chain, then the content of its content pages.</summary>
        public void PrintPages(List<Page> chain)
        {
            var front = chain.LastOrDefault();
            if (front == null) return;
            if (front.IsBusy) Line("<busy>");
            var toolbar = new List<ToolbarItem>();
            var barShown = NavigationPage.GetHasNavigationBar(front) && chain.Any(p => p is NavigationPage);
            if (barShown)
                foreach (var page in chain)
                    foreach (var item in page.ToolbarItems)
                        if (!toolbar.Contains(item)) toolbar.Add(item);
            if (toolbar.Count > 0)
            {
                // On Android, toolbar items whose Order is Secondary go to the overflow menu. Here
                // every item of the chain shares one line, primary or not, and each becomes a
                // target by its text or, when it has no text, by its icon's name.
                Line("toolbar: " + string.Join(" ", toolbar.Select(t => Mark(t.IsEnabled) + "(" + (t.Text ?? ImageName(t.IconImageSource)) + ")")));
                foreach (var item in toolbar)
                {
                    var it = item;
                    AddTarget(Kind.Toolbar, it.Text ?? ImageName(it.IconImageSource), it.IsEnabled, () => ((IMenuItemController)it).Activate());
                }
            }
            foreach (var page in chain)
            {
                if (page is TabbedPage tabbed)
                {
                    var tabs = tabbed.Children.ToList();
                    Line("tabs: " + string.Join(" ", tabs.Select(t => "(" + t.Title + ")" + (t == tabbed.CurrentPage ? "*" : ""))));
                    foreach (var tab in tabs)
                    {
                        var t = tab;
                        AddTarget(Kind.Button, t.Title, true, () => tabbed.CurrentPage = t);
                    }
                }
                else if (page is CarouselPage carousel)
                {
                    var pages = carousel.Children.ToList();
                    // Only the position is printed and no target is added. Unlike a swipe on
                    // Android, a command here cannot move the carousel to another page.
                    Line("<page " + (pages.IndexOf(carousel.CurrentPage) + 1) + " of " + pages.Count + ">");
                }
                else if (page is ContentPage content && content.Content != null)
                    Walk(content.Content, true);
            }
        }

        // ---------------------------------------------------------------- the visual tree

        void Text(string text, bool isLabel = false)
        {
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (var line in text.Replace("\r", "").Split('\n'))
                if (!string.IsNullOrWhiteSpace(line)) Line(line.Trim());
            if (isLabel) _lastLabel = text.Trim();
        }

        void Walk(Element element, bool enabled)
        {
            if (element == null) return;
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible || OutOfSight(visual)) return;
                enabled &= visual.IsEnabled;
            }
            int lines = _lines.Count, targets = Targets.Count, fields = Fields.Count, rows = _rowCount;
            var tap = TapOf(element);
            try
            {
                _screen.FirstShown(element);
                if (PrintCheckable(element, enabled, tap)) return;
                WalkOne(element, enabled);
            }
            catch (Exception error)
            {
                // The app's templates, bindings or converters failed while the view was made.
                _screen.ViewError(error);
            }
            if (tap == null) return;
            var texts = _lines.Skip(lines).ToList();
            var joined = string.Join(" | ", texts);
            if (Fields.Count == fields && _rowCount == rows && texts.Count > 0)
            {
                // No field or list inside: the tappable view shows as one line.
                _lines.RemoveRange(lines, _lines.Count - lines);
                Line(Mark(enabled) + "(" + string.Join(" | ", texts.Select(t => enabled ? t : t.TrimStart('~'))) + ")");
            }
            Targets.Insert(targets, new Target { Region = Region, Kind = Kind.Tappable, Text = joined, Texts = texts, Enabled = enabled, Act = tap });
        }

        /// <summary>
        /// What layout would hide though IsVisible is true: no height or width requested (a collapsed
        /// section), fully transparent, or slid off the screen (360 by 640): moved a screen's width or
        /// height away, or anchored at an edge of an AbsoluteLayout and moved 100 or more past it.
        /// </summary>
        static bool OutOfSight(VisualElement view)
        {
            // Android measures and clips views. Here only explicit zero size requests, opacity,
            // scale and translation are checked, against a fixed 360 by 640 screen. A view hidden
            // by its parent's size or by clipping is still printed.
            if (view.HeightRequest == 0 || view.WidthRequest == 0 || view.Opacity <= 0 || view.Scale == 0) return true;
            if (Math.Abs(view.TranslationX) >= 360 || Math.Abs(view.TranslationY) >= 640) return true;
            if (!(view.Parent is AbsoluteLayout)) return false;
            var flags = AbsoluteLayout.GetLayoutFlags(view);
            var bounds = AbsoluteLayout.GetLayoutBounds(view);
            var xProportional = (flags & (AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.PositionProportional)) != 0;
            var yProportional = (flags & (AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.PositionProportional)) != 0;
            return yProportional && ((bounds.Y >= 1 && view.TranslationY >= 100) || (bounds.Y <= 0 && view.TranslationY <= -100))
                || xProportional && ((bounds.X >= 1 && view.TranslationX >= 100) || (bounds.X <= 0 && view.TranslationX <= -100));
        }

        void WalkOne(Element element, bool enabled)
        {
            switch (element)
            {
                case ListView list: PrintList(list, enabled); return;
                case ItemsView items: PrintItems(items, enabled); return;
                case Label label: PrintLabel(label); return;
                case Button button:
                    {
                        var text = string.IsNullOrEmpty(button.Text) ? ImageText(button.ImageSource) : button.Text;
                        Line(Mark(enabled) + "(" + text + ")");
                        AddTarget(Kind.Button, text, enabled, button.SendClicked);
                        return;
                    }
                case ImageButton imageButton:
                    {
                        var name = ImageName(imageButton.Source);
                        Line(Mark(enabled) + ImageText(imageButton.Source));
                        AddTarget(Kind.Button, name, enabled, imageButton.SendClicked);
                        return;
                    }
                case Image image:
                    Line(ImageText(image.Source));
                    return;
                // Setting a field's text here also completes it, with Completed or, for a search
                // bar, the search button. On Android that takes a separate press of the keyboard's
                // action key.
                case Entry entry:
                    PrintField("entry", entry.Placeholder, entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text, enabled,
                        text => { entry.Text = text; ((IEntryController)entry).SendCompleted(); });
                    return;
                case Editor editor:
                    PrintField("editor", editor.Placeholder, editor.Text, enabled, text => { editor.Text = text; editor.SendCompleted(); });
                    return;
                case SearchBar search:
                    PrintField("search", search.Placeholder, search.Text, enabled, text => { search.Text = text; ((ISearchBarController)search).OnSearchButtonPressed(); });
                    return;
                case Picker picker:
                    {
                        var selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                        Line(Mark(enabled) + "<picker " + picker.Title + ": " + selected + ">");
                        Fields.Add(new Field
                        {
                            Region = Region, Name = picker.Title, Label = _lastLabel, Enabled = enabled,
                            Set = text =>
                            {
                                var items = picker.Items.ToList();
                                var index = items.FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                                if (index < 0) index = items.FindIndex(i => i != null && i.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
                                if (index < 0) throw new ArgumentException("no " + text + " in " + picker.Title);
                                picker.SelectedIndex = index;
                            },
                        });
                        return;
                    }
                case Switch toggle:
                    Line(Mark(enabled) + "<switch " + (toggle.IsToggled ? "on" : "off") + ">");
                    AddTarget(Kind.Button, _lastLabel ?? "switch", enabled, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case CheckBox check:
                    Line(Mark(enabled) + "<check " + (check.IsChecked ? "on" : "off") + ">");
                    AddTarget(Kind.Button, _lastLabel ?? "check", enabled, () => check.IsChecked = !check.IsChecked);
                    return;
                case RadioButton radio:
                    {
                        var text = radio.Content?.ToString();
                        Line(Mark(enabled) + "<radio " + text + " " + (radio.IsChecked ? "on" : "off") + ">");
                        AddTarget(Kind.Button, text, enabled, () => radio.IsChecked = true);
                        return;
                    }
                // On Android, tapping a date or time picker opens a dialog to choose a value. Here
                // no target or field is made for them, nor for sliders and steppers, so their
                // values are shown but no command can change them.
                case DatePicker date:
                    Line(Mark(enabled) + "<date " + date.Date.ToString("yyyy-MM-dd") + ">");
                    return;
                case TimePicker time:
                    Line(Mark(enabled) + "<time " + time.Time.ToString(@"hh\:mm") + ">");
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning) Line("<busy>");
                    return;
                case Xamarin.Forms.Maps.Map map:
                    {
                        // The region last moved to, then each pin.
                        string At(Xamarin.Forms.Maps.Position p) => p.Latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + p.Longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        var region = map.VisibleRegion;
                        Line("<map" + (region == null ? "" : " " + At(region.Center) + " within " + Math.Round(region.Radius.Meters) + " m") + ">");
                        foreach (var pin in map.Pins.ToList())
                            Line("<pin " + pin.Label + " (" + pin.Address + ") at " + At(pin.Position) + ">");
                        return;
                    }
                case ProgressBar progress:
                    Line("<progress " + Math.Round(progress.Progress * 100) + "%>");
                    return;
                case Slider slider:
                    Line(Mark(enabled) + "<slider " + slider.Value + ">");
                    return;
                case Stepper stepper:
                    Line(Mark(enabled) + "<stepper " + stepper.Value + ">");
                    return;
                case WebView web:
                    PrintWeb(web.Source);
                    return;
                case BoxView _:
                    return;
                case RefreshView refresh:
                    if (refresh.IsRefreshing) Line("<busy>");
                    break;
            }
            if (PrintItemsControl(element, enabled) || PrintOtherImage(element)) return;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Walk(child, enabled);
        }

        void PrintLabel(Label label)
        {
            if (label.FormattedText != null)
            {
                var spans = label.FormattedText.Spans.ToList();
                Text(string.Concat(spans.Select(s => s.Text)), isLabel: true);
                foreach (var span in spans)
                {
                    var taps = span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0 && !string.IsNullOrWhiteSpace(span.Text))
                        AddTarget(Kind.Tappable, span.Text.Trim(), label.IsEnabled, () => taps.ForEach(t => t.SendTapped(label)));
                }
                return;
            }
            Text(label.TextType == TextType.Html ? HtmlText(label.Text) : label.Text, isLabel: true);
        }

        void PrintField(string kind, string placeholder, string text, bool enabled, Action<string> set)
        {
            Line(Mark(enabled) + "[" + kind + " " + placeholder + ": " + text + "]");
            Fields.Add(new Field { Region = Region, Name = placeholder, Label = _lastLabel, Enabled = enabled, Set = set });
        }

        void PrintWeb(WebViewSource source)
        {
            if (source is UrlWebViewSource url) Line("<web " + url.Url + ">");
            else if (source is HtmlWebViewSource html)
            {
                Line("<web>");
                Text(HtmlText(html.Html));
            }
        }

        // ---------------------------------------------------------------- lists

        /// <summary>A row: the texts of the item's content on one line; tapping it taps what inside matches, else the row.</summary>
        void Row(Action<bool> walk, bool enabled, Action act, string prefix = "- ")
        {
            int lines = _lines.Count, targets = Targets.Count;
            var label = _lastLabel;
            walk(enabled);
            var texts = _lines.Skip(lines).ToList();
            var inner = Targets.Skip(targets).ToList();
            _lines.RemoveRange(lines, _lines.Count - lines);
            Targets.RemoveRange(targets, Targets.Count - targets);
            _lastLabel = label;
            var text = string.Join(" | ", texts);
            Line(Mark(enabled) + prefix + text);
            _rowCount++;
            if (act != null || inner.Count > 0)
                Targets.Add(new Target { Region = Region, Kind = Kind.Row, Text = text, Enabled = enabled, Act = act, Inner = inner });
        }

        void Header(object header, DataTemplate template, Element owner, bool enabled)
        {
            if (header == null && template == null) return;
            if (header is View view) Walk(view, enabled);
            else if (template != null) Walk(_screen.RowContent(owner, template, header ?? "header"), enabled);
            else Text(header.ToString());
        }

        void PrintList(ListView list, bool enabled)
        {
            Header(list.Header, list.HeaderTemplate, list, enabled);
            if (list.IsRefreshing) Line("<busy>");
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null) Row(on => WalkCell(group.HeaderContent, on), enabled, null, "# ");
                    for (var i = 0; i < group.Count; i++)
                    {
                        var cell = group[i];
                        int gi = g, ii = i;
                        Row(on => WalkCell(cell, on), enabled, () => list.NotifyRowTapped(gi, ii, cell));
                    }
                }
            }
            else
            {
                for (var i = 0; i < items.Count; i++)
                {
                    var index = i;
                    var cell = _screen.RowCell(list, items.ListProxy[i], () => items[index]);
                    Row(on => WalkCell(cell, on), enabled, () => list.NotifyRowTapped(index, cell));
                }
            }
            Header(list.Footer, list.FooterTemplate, list, enabled);
        }

        void WalkCell(Cell cell, bool enabled)
        {
            enabled &= cell.IsEnabled;
            switch (cell)
            {
                case ViewCell viewCell:
                    Walk(viewCell.View, enabled);
                    break;
                case TextCell text:
                    if (text is ImageCell image && image.ImageSource != null) Line(ImageText(image.ImageSource));
                    Text(text.Text, true);
                    Text(text.Detail);
                    break;
                case SwitchCell toggle:
                    Text(toggle.Text, true);
                    Line("<switch " + (toggle.On ? "on" : "off") + ">");
                    AddTarget(Kind.Button, toggle.Text, enabled, () => toggle.On = !toggle.On);
                    break;
                case EntryCell entry:
                    Text(entry.Label, true);
                    PrintField("entry", entry.Placeholder ?? entry.Label, entry.Text, enabled, t => { entry.Text = t; entry.SendCompleted(); });
                    break;
            }
        }

        void PrintItems(ItemsView view, bool enabled)
        {
            if (view is StructuredItemsView structured)
                Header(structured.Header, structured.HeaderTemplate, view, enabled);
            var groups = view is GroupableItemsView groupable && groupable.IsGrouped ? groupable : null;
            var source = view.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if (source.Count == 0)
            {
                if (view.EmptyView is View empty) Walk(empty, enabled);
                else if (view.EmptyView != null) Text(view.EmptyView.ToString());
            }
            foreach (var item in source)
            {
                if (groups != null)
                {
                    if (groups.GroupHeaderTemplate != null)
                        Row(on => Walk(_screen.RowContent(view, groups.GroupHeaderTemplate, item), on), enabled, null, "# ");
                    foreach (var inner in (item as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                        ItemRow(view, inner, enabled);
                }
                else ItemRow(view, item, enabled);
            }
            if (view is StructuredItemsView footer)
                Header(footer.Footer, footer.FooterTemplate, view, enabled);
        }

        void ItemRow(ItemsView view, object item, bool enabled)
        {
            Action act = null;
            if (view is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None)
                act = () =>
                {
                    if (selectable.SelectionMode == SelectionMode.Multiple) selectable.SelectedItems.Add(item);
                    else selectable.SelectedItem = item;
                };
            var content = _screen.RowContent(view, view.ItemTemplate, item);
            Row(on => Walk(content, on), enabled, act);
        }

        // ---------------------------------------------------------------- other controls, by their properties

        /// <summary>A control with an items source and an item template (a carousel, a flow list): a row per item.</summary>
        bool PrintItemsControl(Element element, bool enabled)
        {
            var properties = element.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var sourceProperty = properties.FirstOrDefault(p => p.Name.EndsWith("ItemsSource") && typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string));
            var templateProperty = properties.FirstOrDefault(p => p.Name.EndsWith("ItemTemplate") && typeof(DataTemplate).IsAssignableFrom(p.PropertyType));
            if (sourceProperty == null || templateProperty == null || element is Picker) return false;
            var source = (sourceProperty.GetValue(element) as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            var template = (DataTemplate)templateProperty.GetValue(element);
            var command = properties.Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType))
                .FirstOrDefault(p => p.Name.Contains("Tap") || p.Name.Contains("Select") || p.Name.Contains("Item"));
            var selected = properties.FirstOrDefault(p => p.Name == "SelectedItem" && p.CanWrite);
            // A carousel's current item (its Position) is marked "* ".
            var position = properties.FirstOrDefault(p => p.Name == "Position" && p.PropertyType == typeof(int))?.GetValue(element) as int?;
            var index = 0;
            foreach (var item in source)
            {
                var it = item;
                Action act = null;
                if (command?.GetValue(element) is ICommand run)
                    act = () => { if (run.CanExecute(it)) run.Execute(it); };
                else if (selected != null)
                    act = () => selected.SetValue(element, it);
                var content = _screen.RowContent(element, template, it);
                Row(on => Walk(content, on), enabled, act, index++ == position ? "* " : "- ");
            }
            return true;
        }

        /// <summary>
        /// A custom radio button or check box (a view with IsChecked and a Text): tapping it does what its
        /// own tap recognizer does (a radio group picks it), else checks it.
        /// </summary>
        bool PrintCheckable(Element element, bool enabled, Action tap)
        {
            var isChecked = element.GetType().GetProperty("IsChecked", BindingFlags.Public | BindingFlags.Instance);
            if (element is CheckBox || element is RadioButton || isChecked?.PropertyType != typeof(bool) || !isChecked.CanWrite) return false;
            var text = element.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(element) as string;
            var radio = element.GetType().Name.Contains("Radio");
            var on = (bool)isChecked.GetValue(element);
            Line(Mark(enabled) + "<" + (radio ? "radio" : "check") + " " + text + " " + (on ? "on" : "off") + ">");
            AddTarget(Kind.Button, text ?? _lastLabel, enabled, tap ?? (() => isChecked.SetValue(element, radio || !(bool)isChecked.GetValue(element))));
            return true;
        }

        /// <summary>A custom image, video player or web view: its source's name, or its address.</summary>
        bool PrintOtherImage(Element element)
        {
            if (element is Layout) return false;
            var type = element.GetType();
            if (type.Name.Contains("WebView"))
            {
                var address = new[] { "Uri", "Url", "Source" }.Select(n => type.GetProperty(n, BindingFlags.Public | BindingFlags.Instance)?.GetValue(element))
                    .FirstOrDefault(v => v != null);
                Line("<web " + address + ">");
                return true;
            }
            var source = type.GetProperty("Source", BindingFlags.Public | BindingFlags.Instance);
            if (source == null) return false;
            var value = source.GetValue(element);
            if (value is ImageSource image) Line(ImageText(image));
            else if (type.Name.Contains("Video")) Line("<video " + SourceName(value) + ">");
            else return false;
            return true;
        }

        static string SourceName(object source)
        {
            foreach (var name in new[] { "Path", "Uri", "File", "Url" })
                if (source?.GetType().GetProperty(name)?.GetValue(source) is object value) return System.IO.Path.GetFileName(value.ToString());
            return "";
        }

        /// <summary>What tapping the view does: its tap gesture recognizers (a CommandBehavior adds one), else its Command.</summary>
        static Action TapOf(Element element)
        {
            if (element is Button || element is ImageButton || !(element is View view)) return null;
            var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps.Count > 0)
            {
                // On Android, a recognizer that needs two or more taps fires only after that many
                // taps. Here, when a view has no single-tap recognizer, one tap fires all of its
                // multi-tap ones at once.
                var single = taps.Where(t => t.NumberOfTapsRequired <= 1).ToList();
                return () => (single.Count > 0 ? single : taps).ForEach(t => t.SendTapped(view));
            }
            var command = view.GetType().GetProperty("Command", BindingFlags.Public | BindingFlags.Instance);
            if (command != null && typeof(ICommand).IsAssignableFrom(command.PropertyType) && command.GetValue(view) is ICommand run)
            {
                var parameter = view.GetType().GetProperty("CommandParameter", BindingFlags.Public | BindingFlags.Instance)?.GetValue(view);
                return () => { if (run.CanExecute(parameter)) run.Execute(parameter); };
            }
            return null;
        }

        static string ImageText(ImageSource source)
        {
            var name = ImageName(source);
            return string.IsNullOrEmpty(name) ? "[image]" : "[image " + name + "]";
        }

        internal static string ImageName(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri:
                    var name = uri.Uri == null ? "" : Uri.UnescapeDataString(System.IO.Path.GetFileName(uri.Uri.AbsolutePath));
                    return name.Length > 0 ? name : uri.Uri?.ToString();
                case FontImageSource font: return "glyph " + font.Glyph;
                case null: return "";
                default: return "";
            }
        }

        static string HtmlText(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            // Android renders an HTML label or page with its markup. Here script and style blocks
            // are dropped, and br and closing p, div, li, heading and table-row tags become line
            // breaks. All other tags are removed, entities are decoded and runs of whitespace
            // collapse, so only the text remains, one trimmed line per block.
            var text = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<\s*(br|/p|/div|/li|/h[1-6]|/tr)\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]+>", "");
            text = WebUtility.HtmlDecode(text);
            return string.Join("\n", text.Split('\n').Select(l => Regex.Replace(l, @"\s+", " ").Trim()).Where(l => l.Length > 0));
        }
    }
}
