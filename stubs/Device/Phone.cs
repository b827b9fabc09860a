// Stands in for the Android phone with src/Droid/MainActivity.cs on it: sets up Forms' platform and
// the device side of the app's platform interfaces, runs the app's CoreApp and App through the
// MvvmCross replacement as MvxFormsAndroidSetup<CoreApp, App> does, shows alerts and action sheets,
// and takes the user's typed commands (tap, type, back, menu, offline, online, wait, screen, quit),
// printing the screen after each.
//
// Settings, from the environment: SELRIREN_SITE and SELRIREN_API (the servers' base URLs, read by
// src/Constants/Constant.cs; default http://127.0.0.1:5080/), SELRIREN_SMTP (host:port of the mail
// server, default 127.0.0.1:2525, read by the app's ContactUsService), SELRIREN_SMTP_CERT (the mail
// server's certificate, DER or PEM: the only one trusted beyond the system's), SELRIREN_SETTINGS
// (the settings file; the device id is kept next to it), SELRIREN_DOWNLOADS (the downloads folder),
// SELRIREN_TRACE=1 (stack traces of errors and Forms' warnings on standard error).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using MvvmCross.Forms.Core;
using SELRIREN.Interface;
using SELRIREN.Interface.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FormsDevice = Xamarin.Forms.Device;

namespace SELRIREN.Stubs.Device
{
    public sealed class Phone : IDisposable
    {
        static Phone _current;
        readonly TextWriter _output;
        readonly StringBuilder _transcript = new StringBuilder();
        readonly object _printGate = new object();
        readonly Screen _screen;
        readonly List<object> _dialogs = new List<object>();

        Phone(TextWriter output)
        {
            _output = output ?? TextWriter.Null;
            _screen = new Screen(this);
            PopUps = new PopUpPageService();
        }

        /// <summary>The folder of the settings file (SELRIREN_SETTINGS), where the device keeps its own files too.</summary>
        public static string DataFolder
        {
            get
            {
                var settings = Environment.GetEnvironmentVariable("SELRIREN_SETTINGS");
                return settings is string path && path.Length > 0
                    ? Path.GetDirectoryName(Path.GetFullPath(path))
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "selriren");
            }
        }

        /// <summary>The main (UI) thread.</summary>
        public MainLoop MainLoop { get; private set; }

        /// <summary>The app's Forms application.</summary>
        public App App { get; private set; }

        /// <summary>The pages shown as dialogs through IPopUpPageService.</summary>
        public PopUpPageService PopUps { get; }

        /// <summary>
        /// The quiet time that counts as idle before the screen is printed: longer than the app's own
        /// short waits (it waits up to 500 ms before acting on some taps, e.g. while the drawer closes).
        /// </summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(600);

        /// <summary>The longest wait for idle after a command.</summary>
        public TimeSpan LongestWait { get; set; } = TimeSpan.FromSeconds(10);

        /// <summary>True once `quit` was given or the app quit itself.</summary>
        public bool HasQuit { get; private set; }

        /// <summary>Everything printed so far.</summary>
        public string Transcript
        {
            get { lock (_printGate) return _transcript.ToString(); }
        }

        internal IReadOnlyList<object> Dialogs => _dialogs;

        /// <summary>
        /// Starts the phone and the app on it, waits until the app is idle and returns the phone.
        /// One phone at a time in a process (Forms' state is global): dispose it before starting another.
        /// </summary>
        public static Phone Start(TextWriter output = null)
        {
            var phone = new Phone(output);
            if (Interlocked.CompareExchange(ref _current, phone, null) != null)
                throw new InvalidOperationException("A phone is already running in this process: dispose it first.");
            phone.MainLoop = new MainLoop(phone.ReportError);
            phone.MainLoop.Stepped += phone._screen.UpdateLifecycle;
            TrustMailServer();
            AppDomain.CurrentDomain.UnhandledException -= ReportCrash;
            AppDomain.CurrentDomain.UnhandledException += ReportCrash;
            phone.MainLoop.Invoke(phone.Boot);
            phone.WaitIdle();
            return phone;
        }

        void Boot()
        {
            // Forms.Init(activity) on Android.
            FormsDevice.PlatformServices = new PlatformServices(this);
            // Forms keeps its animation ticker for the process: each phone's ticks go to its own main thread.
            typeof(Ticker).GetProperty(nameof(Ticker.Default)).SetValue(null, new LoopTicker(MainLoop));
            // A phone started after another in this process starts with the device's culture, as a new
            // process would.
            Plugin.Multilingual.CrossMultilingual.Current.CurrentCultureInfo = Plugin.Multilingual.CrossMultilingual.Current.DeviceCultureInfo;
            FormsDevice.Info = new PhoneInfo();
            FormsDevice.SetIdiom(TargetIdiom.Phone);
            FormsDevice.SetFlowDirection(FlowDirection.LeftToRight);
            FormsDevice.SetFlags(new string[0]);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStore());
            if (Environment.GetEnvironmentVariable("SELRIREN_TRACE") == "1" && Log.Listeners.Count == 0)
                Log.Listeners.Add(new DelegateLogListener((category, message) => Console.Error.WriteLine("forms: " + category + ": " + message)));

            // The Android head's platform helpers.
            DependencyService.RegisterSingleton<IPopUpPageService>(PopUps);
            DependencyService.RegisterSingleton<IDownloader>(new Downloader(this));
            DependencyService.RegisterSingleton<IAppVersionAndBuild>(new AppVersionAndBuild());
            DependencyService.RegisterSingleton<IImageResizer>(new ImageResizer());

            // Xamarin.Essentials' device state.
            MainThread.DeviceBeginInvoke = MainLoop.Post;
            Connectivity.DeviceSetNetworkAccess(NetworkAccess.Internet);

            // The platform shows alerts and action sheets that pages ask for.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _dialogs.Add(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => _dialogs.Add(sheet));

            // MvxFormsAndroidSetup<CoreApp, App>, then the activity's LoadApplication and start.
            var setup = new MvxFormsSetup<CoreApp, App>();
            setup.Initialize();
            App = setup.FormsApplication;
            if (Application.Current != App) Application.Current = App;
            App.SendStart();
            setup.Start();
        }

        /// <summary>Trusts the mail server's self-signed certificate (SELRIREN_SMTP_CERT, default where stubs/Server writes it), and otherwise what the system trusts.</summary>
        static void TrustMailServer()
        {
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) =>
            {
                if (errors == SslPolicyErrors.None) return true;
                var file = Environment.GetEnvironmentVariable("SELRIREN_SMTP_CERT") is string set && set.Length > 0
                    ? set : Path.Combine(Path.GetTempPath(), "selriren-server", "mailbox.cer");
                if (certificate == null || !File.Exists(file)) return false;
                try
                {
                    var text = File.ReadAllText(file);
                    using (var trusted = text.Contains("-----BEGIN CERTIFICATE-----")
                        ? X509Certificate2.CreateFromPem(text)
                        : X509CertificateLoader.LoadCertificateFromFile(file))
                        return trusted.RawData.AsSpan().SequenceEqual(certificate.GetRawCertData());
                }
                catch (Exception)
                {
                    return false;
                }
            };
        }

        // ------------------------------------------------------------------ commands

        /// <summary>Runs the commands one after another; returns what they printed.</summary>
        public string Run(IEnumerable<string> commands)
        {
            var printed = new StringBuilder();
            foreach (var command in commands)
            {
                if (HasQuit) break;
                printed.Append(Run(command));
            }
            return printed.ToString();
        }

        /// <summary>
        /// Runs one typed command, waits until the app is idle and prints the screen. Returns what was
        /// printed meanwhile (lines such as "opened URI" and "error: ...", then the screen).
        /// </summary>
        public string Run(string command)
        {
            int start;
            lock (_printGate) start = _transcript.Length;
            Execute((command ?? "").Trim());
            lock (_printGate) return _transcript.ToString(start, _transcript.Length - start);
        }

        void Execute(string command)
        {
            if (command.Length == 0 || command.StartsWith("#") || HasQuit) return;
            var space = command.IndexOf(' ');
            var verb = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            switch (verb)
            {
                case "tap":
                    MainLoop.Invoke(() => Tap(rest));
                    break;
                case "type":
                    {
                        var (field, text) = SplitField(rest);
                        MainLoop.Invoke(() => Type(field, text));
                        break;
                    }
                case "back":
                    MainLoop.Invoke(Back);
                    break;
                case "menu":
                    MainLoop.Invoke(ToggleMenu);
                    break;
                case "offline":
                    MainLoop.Invoke(() => Connectivity.DeviceSetNetworkAccess(NetworkAccess.None));
                    break;
                case "online":
                    MainLoop.Invoke(() => Connectivity.DeviceSetNetworkAccess(NetworkAccess.Internet));
                    break;
                case "wait":
                    if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds > 0)
                        Thread.Sleep(TimeSpan.FromSeconds(seconds));
                    break;
                case "screen":
                    break;
                case "quit":
                    Quit();
                    return;
                default:
                    Print("unknown command: " + command);
                    return;
            }
            PrintScreen();
        }

        /// <summary>`type FIELD TEXT`: FIELD is one word, or several in double quotes.</summary>
        static (string, string) SplitField(string rest)
        {
            if (rest.StartsWith("\""))
            {
                var end = rest.IndexOf('"', 1);
                if (end > 0) return (rest.Substring(1, end - 1), rest.Substring(end + 1).TrimStart());
            }
            var space = rest.IndexOf(' ');
            return space < 0 ? (rest, "") : (rest.Substring(0, space), rest.Substring(space + 1));
        }

        /// <summary>How a printed text matches the wanted one, strictest first: equal, contains, contains ignoring case.</summary>
        static bool Matches(string text, string wanted, int pass)
        {
            if (text == null) return false;
            switch (pass)
            {
                case 0: return text.Trim() == wanted;
                case 1: return text.Contains(wanted);
                default: return text.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        static bool Matches(Target target, string wanted, int pass) =>
            Matches(target.Text, wanted, pass) || (target.Texts?.Any(t => Matches(t, wanted, pass)) ?? false);


        /// <summary>
        /// `tap TEXT`: a dialog's choice when a dialog is open; else the first match in the popup when
        /// one is open (it covers the page), else in the drawer, then the page; within each, buttons
        /// (and tabs, switches), tappable views, toolbar items, then list rows (where something
        /// tappable inside the row that matches comes first). An exact text beats a containing one,
        /// and one with the same case beats one without.
        /// </summary>
        void Tap(string wanted)
        {
            // "tap TEXT #N" takes the Nth of the matches, in the order above.
            var skip = 0;
            var hash = wanted.LastIndexOf(" #", StringComparison.Ordinal);
            if (hash > 0 && int.TryParse(wanted.Substring(hash + 2), out var nth) && nth > 0)
            {
                skip = nth - 1;
                wanted = wanted.Substring(0, hash);
            }
            var rendering = _screen.Render();
            var regions = _dialogs.Count > 0 ? new[] { Region.Dialog }
                : PopUps.Pages.Count > 0 ? new[] { Region.Popup } : new[] { Region.Menu, Region.Page };
            var disabled = false;
            if (wanted.Length > 0)
                foreach (var region in regions)
                    for (var pass = 0; pass < 3; pass++)
                        foreach (Kind kind in Enum.GetValues(typeof(Kind)))
                            foreach (var target in rendering.Targets.Where(t => t.Region == region && t.Kind == kind))
                            {
                                var inner = target.Inner?.FirstOrDefault(t => Matches(t, wanted, pass));
                                if (inner == null && !Matches(target, wanted, pass)) continue;
                                var chosen = inner ?? target;
                                if (!chosen.Enabled || !target.Enabled || chosen.Act == null)
                                {
                                    disabled |= !chosen.Enabled || !target.Enabled;
                                    continue;
                                }
                                if (skip-- > 0) continue;
                                chosen.Act();
                                return;
                            }
            Print(disabled ? wanted + " is disabled" : "no " + wanted + " on screen");
        }

        /// <summary>
        /// `type FIELD TEXT`: the first entry, editor, search bar or picker (popup, drawer, then page)
        /// whose placeholder or title matches FIELD, else whose label before it does; sets the text (a
        /// picker selects the matching item) and presses the keyboard's Enter (Completed, search).
        /// </summary>
        void Type(string wanted, string text)
        {
            var fields = _screen.Render().Fields.OrderBy(f => f.Region).ToList();
            Field field = null;
            for (var pass = 0; pass < 3 && field == null; pass++)
                field = fields.FirstOrDefault(f => Matches(f.Name, wanted, pass)) ?? fields.FirstOrDefault(f => Matches(f.Label, wanted, pass));
            if (field == null) Print("no field " + wanted + " on screen");
            else if (!field.Enabled) Print(wanted + " is disabled");
            else field.Set(text);
        }

        static FlyoutPage Flyout()
        {
            var modals = Application.Current?.NavigationProxy?.ModalStack;
            if (modals != null && modals.Count > 0) return null;
            for (Page page = Application.Current?.MainPage; page != null;)
            {
                if (page is FlyoutPage flyout) return flyout;
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            return null;
        }

        static void SetPresented(FlyoutPage flyout, bool presented) =>
            ((IElementController)flyout).SetValueFromRenderer(FlyoutPage.IsPresentedProperty, presented);

        /// <summary>The Android back button: a dialog, a popup, a Forms modal, an open drawer, then the pages' own back handling.</summary>
        void Back()
        {
            if (_dialogs.Count > 0)
            {
                var dialog = _dialogs[_dialogs.Count - 1];
                if (dialog is AlertArguments alert) Answer(alert, false);
                else if (dialog is ActionSheetArguments sheet) Answer(sheet, sheet.Cancel);
                return;
            }
            if (PopUps.Pop()) return;
            var modals = Application.Current?.NavigationProxy?.ModalStack;
            if (modals != null && modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed())
                    Application.Current.MainPage.Navigation.PopModalAsync();
                return;
            }
            var flyout = Flyout();
            if (flyout != null && flyout.IsPresented)
            {
                SetPresented(flyout, false);
                return;
            }
            Application.Current?.MainPage?.SendBackButtonPressed();
        }

        void ToggleMenu()
        {
            var flyout = Flyout();
            if (flyout == null) Print("no menu on screen");
            else SetPresented(flyout, !flyout.IsPresented);
        }

        internal void Answer(AlertArguments alert, bool accepted)
        {
            _dialogs.Remove(alert);
            alert.SetResult(accepted);
        }

        internal void Answer(ActionSheetArguments sheet, string choice)
        {
            _dialogs.Remove(sheet);
            sheet.SetResult(choice);
        }

        // ------------------------------------------------------------------ the screen and the log

        /// <summary>
        /// Waits until the app is idle (or the longest wait passed). The screen is then made once, as the
        /// renderer makes the views it shows (list rows are made from their templates, images start
        /// loading); if that set off more work, the wait goes on, so the screen printed is a settled one.
        /// </summary>
        public bool WaitIdle()
        {
            var deadline = DateTime.UtcNow + LongestWait;
            while (true)
            {
                var left = deadline - DateTime.UtcNow;
                if (left <= TimeSpan.Zero || !MainLoop.WaitIdle(Quiet, left)) return false;
                MainLoop.Invoke(() => _screen.Render());
                var before = MainLoop.Activity;
                Thread.Sleep(30);
                if (MainLoop.Activity == before && MainLoop.WaitIdle(TimeSpan.Zero, TimeSpan.Zero)) return true;
            }
        }

        /// <summary>Waits until the app is idle and returns the screen as text, without printing it.</summary>
        public string Screen()
        {
            WaitIdle();
            return MainLoop.Invoke(() => _screen.Render().Text) ?? "";
        }

        /// <summary>Runs a function on the main thread (to look at the app's state) and returns its result.</summary>
        public T OnMain<T>(Func<T> function) => MainLoop.Invoke(function);

        void PrintScreen() => Print(Screen());

        /// <summary>Prints lines on the phone's output (and its transcript).</summary>
        public void Print(string text)
        {
            lock (_printGate)
            {
                _output.WriteLine(text);
                _output.Flush();
                _transcript.Append(text).Append('\n');
            }
        }

        internal void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { ReportError(e); }
        }

        /// <summary>An exception on the main thread: one line "error: Type: message", as a crash log would show it.</summary>
        internal void ReportError(Exception error)
        {
            while ((error is TargetInvocationException || error is AggregateException) && error.InnerException != null)
                error = error.InnerException;
            Print("error: " + error.GetType().FullName + ": " + error.Message.Replace("\r", "").Replace("\n", " "));
            if (Environment.GetEnvironmentVariable("SELRIREN_TRACE") == "1") Console.Error.WriteLine(error);
        }

        /// <summary>An exception off the main thread with nothing to catch it ends the process, as it would the app: it is printed first.</summary>
        static void ReportCrash(object sender, UnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is Exception error) _current?.ReportError(error);
        }

        /// <summary>The app quits (Application.Quit) or the user types `quit`.</summary>
        internal void Quit() => HasQuit = true;

        public void Dispose()
        {
            if (MainLoop == null) return;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MainLoop.Dispose();
            HasQuit = true;
            Interlocked.CompareExchange(ref _current, null, this);
        }
    }
}
