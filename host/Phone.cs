// Part of host/, the console program that plays the phone: starts the app on the stand-in platform,
// does what a renderer would (appearing, alerts, the browser), takes typed actions and prints the
// current page as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Net.Mobile.Forms;

namespace PelveBex.Host
{
    /// <summary>
    /// Drives the app on one UI loop. Start wires the lifecycle events, and Do runs one action,
    /// waits and renders. The bracketed numbers that Screen prints are indexes into _numbered that
    /// the next Do looks up, so they hold only until the next render.
    /// </summary>
    public sealed class Phone
    {
        /// <summary>
        /// Static so that a new Phone can unsubscribe the alert handler an earlier Phone
        /// registered; without that, each alert would be printed and answered once per Phone made.
        /// </summary>
        private static readonly object _subscriber = new object();
        /// <summary>
        /// Marks navigation and tabbed pages whose events Show has already hooked, so that showing
        /// the same container again adds no second set of handlers and no doubled appearing and
        /// disappearing.
        /// </summary>
        private static readonly BindableProperty HookedProperty = BindableProperty.CreateAttached("Hooked", typeof(bool), typeof(Phone), false);

        /// <summary>
        /// The static Reported handler is added once per process and prints through whichever Phone
        /// was made last.
        /// </summary>
        private static Phone _current;

        private readonly TextWriter _output;
        private readonly UiLoop _ui;
        /// <summary>
        /// The elements numbered in the last render; an element's index here is the number shown
        /// beside it.
        /// </summary>
        private readonly List<object> _numbered = new List<object>();
        private Application _app;

        static Phone()
        {
            Stubs.StandIn.Reported += action => _current?.Print($"> {action}");
        }

        /// <summary>
        /// A phone with the stand-in platform; the newest one gets the alerts and device actions.
        /// </summary>
        public Phone(TextWriter output)
        {
            _current = this;
            _output = output;
            // The callback given to the loop prints the innermost exception's message as a crash
            // line.
            _ui = new UiLoop(e => Print($"! crash: {e.GetBaseException().Message}"));
            _ui.Invoke(() =>
            {
                // A fixed culture makes formatted numbers and dates print the same on any machine.
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-NZ");
                // The second argument receives the URIs that the app opens in a browser and prints
                // them.
                Device.PlatformServices = new PlatformServices(_ui, uri => Print($"> browser: {uri}"));
                Device.Info = new PhoneDeviceInfo();
                Ticker.SetDefault(new UiTicker(_ui));
                DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                MessagingCenter.Unsubscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName);
                // Alerts are answered at once: one with an accept button gets true, and one with
                // only a cancel button gets false; the cancel text is printed in brackets.
                MessagingCenter.Subscribe<Page, AlertArguments>(_subscriber, Page.AlertSignalName, (page, alert) =>
                {
                    Print($"! {alert.Title}: {alert.Message} [{alert.Cancel}]");
                    alert.SetResult(alert.Accept != null);
                });
            });
        }

        /// <summary>
        /// Starts the app made by the factory, as a phone does, and gives the first screen.
        /// </summary>
        public string Start(Func<Application> createApp)
        {
            // The handlers are attached before SendStart, so pages that are pushed or swapped
            // while the app starts also get appearing and disappearing.
            _ui.Invoke(() =>
            {
                _app = createApp();
                // The page on top before the push (the previous modal, or MainPage) disappears
                // before the new modal appears.
                _app.ModalPushing += (s, e) => Hide(Top(0));
                _app.ModalPushed += (s, e) => Show(e.Modal);
                // Top(0) is read after the pop, so it is the page now uncovered that reappears.
                _app.ModalPopped += (s, e) =>
                {
                    Hide(e.Modal);
                    Show(Top(0));
                };
                // PropertyChanging fires while the old page is still MainPage, so the old page
                // disappears before PropertyChanged shows the new one.
                _app.PropertyChanging += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Hide(_app.MainPage);
                };
                _app.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                        Show(_app.MainPage);
                };
                _app.SendStart();
                // A MainPage set inside createApp was set before these handlers existed, so it is
                // shown here by hand.
                Show(_app.MainPage);
            });
            // The first screen is rendered the same way as a typed show.
            return Do("show");
        }

        /// <summary>
        /// Does one typed action, waits until the app is idle and gives the screen.
        /// </summary>
        public string Do(string line)
        {
            // Gives at most three parts: the action, an element number and the rest as one
            // argument, so "type 2 hello world" gives type, 2 and "hello world".
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and prints no screen.
            if (parts.Length == 0)
                return "";
            try
            {
                // An exception from the action that reaches here is printed after "?", and the
                // screen is still rendered.
                _ui.Invoke(() => Act(parts));
            }
            catch (Exception e)
            {
                Print($"? {e.GetBaseException().Message}");
            }
            // Waits until the app is idle, so the screen shows the outcome of the action.
            _ui.WaitIdle();
            string screen = null;
            // Screen reads the elements and rebuilds _numbered, so it also runs on the UI loop.
            _ui.Invoke(() => screen = Screen());
            _output.Write(screen);
            _output.Flush();
            return screen;
        }

        /// <summary>
        /// The lock keeps each line and its flush together when Print is called from more than one
        /// place.
        /// </summary>
        private void Print(string text)
        {
            lock (_output)
            {
                _output.WriteLine(text);
                _output.Flush();
            }
        }

        /// <summary>
        /// A number out of range gives null from ElementAtOrDefault and an element of another type
        /// fails the as-cast; both report "not a T". A non-number throws from int.Parse.
        /// </summary>
        private T Numbered<T>(string number) where T : class =>
            _numbered.ElementAtOrDefault(int.Parse(number)) as T ?? throw new ArgumentException($"element {number} is not a {typeof(T).Name}");

        /// <summary>
        /// Runs on the UI loop. parts[0] is the action, parts[1] is usually an element number, and
        /// argument is the rest of the line or empty.
        /// </summary>
        private void Act(string[] parts)
        {
            var argument = parts.Length > 2 ? parts[2] : "";
            switch (parts[0])
            {
                // Changes nothing; Do renders afterwards.
                case "show":
                    break;
                case "type":
                    var input = Numbered<InputView>(parts[1]);
                    // Setting Text raises TextChanged and updates the bindings but not Completed;
                    // tapping the entry raises that.
                    input.Text = argument;
                    break;
                case "tap":
                    // Passes the element unchecked; Tap rejects anything it cannot tap, including
                    // the null an out-of-range number gives.
                    Tap(_numbered.ElementAtOrDefault(int.Parse(parts[1])));
                    break;
                case "select":
                    var list = Numbered<ListView>(parts[1]);
                    var index = int.Parse(argument);
                    // The argument is a row index, so "select 3 0" taps the first row of list 3
                    // through the list's own row-tapped handling.
                    list.NotifyRowTapped(index, list.TemplatedItems[index]);
                    break;
                case "menu":
                    // The argument is a row and a menu text, so "menu 3 0 Delete" runs the Delete
                    // action on row 0 of list 3; a text that matches no action makes First throw.
                    var menu = argument.Split(' ', 2);
                    var cell = Numbered<ListView>(parts[1]).TemplatedItems[int.Parse(menu[0])];
                    ((IMenuItemController)cell.ContextActions.First(m => m.Text == menu[1])).Activate();
                    break;
                case "pick":
                    // The argument is an index into the choices printed beside the picker, for
                    // example "pick 4 1".
                    Numbered<Picker>(parts[1]).SelectedIndex = int.Parse(argument);
                    break;
                case "toggle":
                    var toggle = Numbered<Switch>(parts[1]);
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                case "tab":
                    // Works only when MainPage itself is tabbed; the number indexes Children as
                    // they are listed on the tabs line.
                    var tabs = (TabbedPage)_app.MainPage;
                    tabs.CurrentPage = tabs.Children[int.Parse(parts[1])];
                    break;
                case "back":
                    // Back is async void, so Act returns before the pop has completed.
                    Back();
                    break;
                case "scan":
                    ((ZXingScannerPage)CurrentPage).ReadCode(string.Join(" ", parts.Skip(1)));
                    break;
                case "link":
                    // Delivers an app link through the app's own handler, as the OS would.
                    _app.SendOnAppLinkRequestReceived(new Uri(parts[1]));
                    break;
                case "web":
                    // The first WebView on the shown page is asked through Navigating whether it
                    // may load the URL; a handler that sets Cancel keeps the old source.
                    var webView = Find<WebView>(CurrentPage);
                    var args = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, webView.Source, parts[1]);
                    webView.SendNavigating(args);
                    if (args.Cancel)
                        Print($"> web view: stays, {parts[1]} cancelled");
                    else
                        webView.Source = parts[1];
                    break;
                case "resume":
                    // Sleep and then resume, as when the app goes to the background and comes
                    // back.
                    _app.SendSleep();
                    _app.SendResume();
                    break;
                case "offline":
                case "online":
                    // Both words share this case; the network counts as connected only after
                    // online.
                    CrossConnectivity.Current.IsConnected = parts[0] == "online";
                    break;
                default:
                    throw new ArgumentException($"unknown action {parts[0]}");
            }
        }

        /// <summary>
        /// The cases are tried in order, so a Button that has a tap recognizer is clicked rather
        /// than tapped. An Entry gets Completed, as from the keyboard's return key. A plain View
        /// needs a TapGestureRecognizer, and only the first one fires.
        /// </summary>
        private void Tap(object element)
        {
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    break;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendClicked();
                    break;
                case SearchBar searchBar:
                    ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    break;
                case Entry entry:
                    entry.SendCompleted();
                    break;
                case ToolbarItem item:
                    ((IMenuItemController)item).Activate();
                    break;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
                    break;
                default:
                    throw new ArgumentException("nothing to tap there");
            }
        }

        /// <summary>
        /// The back button: pops the top navigation page, or closes the modal page when it is at its
        /// root.
        /// </summary>
        private async void Back()
        {
            // Only the top modal counts: its own navigation page is used, or MainPage's when no
            // modal is open.
            var modal = _app.MainPage.Navigation.ModalStack.LastOrDefault();
            var navigation = Navigation(modal ?? _app.MainPage);
            // A stack deeper than its root is popped; at the root of a modal, the modal closes; at
            // the root with no modal open, nothing happens.
            if (navigation != null && navigation.Navigation.NavigationStack.Count > 1)
                await navigation.PopAsync();
            else if (modal != null)
                await _app.MainPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// The page itself if it is a NavigationPage, otherwise the selected tab when that is one,
        /// otherwise null.
        /// </summary>
        private static NavigationPage Navigation(Page page) =>
            page as NavigationPage ?? ((page as TabbedPage)?.CurrentPage as NavigationPage);

        /// <summary>
        /// skip counts down from the top of the modal stack. With two modals, Top(0) is the second
        /// modal, Top(1) the first, and Top(2) MainPage.
        /// </summary>
        private Page Top(int skip)
        {
            var modals = _app.MainPage.Navigation.ModalStack;
            return modals.Count > skip ? modals[modals.Count - 1 - skip] : _app.MainPage;
        }

        /// <summary>
        /// Walks down through containers such as a TabbedPage, then its selected NavigationPage, to
        /// the page that is actually on screen.
        /// </summary>
        private Page CurrentPage
        {
            get
            {
                var page = Top(0);
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                return page;
            }
        }

        private void Show(Page page)
        {
            if (page == null)
                return;
            // Every page already in a navigation stack is marked as well, not only the top one.
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigationPage)
            {
                foreach (var inStack in navigationPage.Navigation.NavigationStack)
                    inStack.IsPlatformEnabled = true;
                if (!(bool)navigationPage.GetValue(HookedProperty))
                {
                    navigationPage.SetValue(HookedProperty, true);
                    navigationPage.Pushed += (s, e) =>
                    {
                        var stack = navigationPage.Navigation.NavigationStack;
                        // The pushed page is already last in the stack, so the page at Count - 2
                        // is the one now covered; with a stack of A and B after pushing B, A
                        // disappears.
                        Hide(stack.Count > 1 ? stack[stack.Count - 2] : null);
                        Show(e.Page);
                    };
                    navigationPage.Popped += (s, e) =>
                    {
                        // The popped page disappears and CurrentPage, now the page beneath it,
                        // reappears.
                        Hide(e.Page);
                        Show(navigationPage.CurrentPage);
                    };
                    navigationPage.PoppedToRoot += (s, e) => Show(navigationPage.CurrentPage);
                }
            }
            if (page is TabbedPage tabbedPage)
            {
                if (!(bool)tabbedPage.GetValue(HookedProperty))
                {
                    tabbedPage.SetValue(HookedProperty, true);
                    // shown keeps the tab that was on screen, because CurrentPage already names
                    // the new tab when CurrentPageChanged fires.
                    Page shown = tabbedPage.CurrentPage;
                    tabbedPage.CurrentPageChanged += (s, e) =>
                    {
                        Hide(shown);
                        shown = tabbedPage.CurrentPage;
                        Show(shown);
                    };
                }
                // The selected tab gets appearing before the tabbed page itself does.
                Show(tabbedPage.CurrentPage);
            }
            page.SendAppearing();
        }

        private static void Hide(Page page) => page?.SendDisappearing();

        /// <summary>
        /// Depth-first: the element itself if it is a T, otherwise the first match among its
        /// logical children in order, or null when nothing matches.
        /// </summary>
        private static T Find<T>(Element element) where T : Element =>
            element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(found => found != null);

        /// <summary>
        /// The current page as text: its type and title, then its visible elements in order, the
        /// ones that take an action numbered.
        /// </summary>
        private string Screen()
        {
            // Numbering restarts at 0 on each render, in the order that lines are written.
            _numbered.Clear();
            var screen = new StringWriter();
            var page = CurrentPage;
            screen.WriteLine($"=== {page.GetType().Name}: {page.Title}");
            // The tabs line appears only while no modal covers a tabbed MainPage; the selected tab
            // is starred, as in "0 Home*  1 Search".
            if (_app.MainPage is TabbedPage tabs && Top(0) == tabs)
                screen.WriteLine("tabs: " + string.Join("  ", tabs.Children.Select((tab, i) => $"{i} {tab.Title}{(tab == tabs.CurrentPage ? "*" : "")}")));
            foreach (var item in page.ToolbarItems)
                screen.WriteLine($"[{Number(item)}] toolbar {item.Text}");
            // Only a ContentPage has a content tree to list; other pages print only the header,
            // the toolbar and the closing line.
            Write(screen, (page as ContentPage)?.Content, "");
            screen.WriteLine("===");
            return screen.ToString();
        }

        private int Number(object element)
        {
            _numbered.Add(element);
            return _numbered.Count - 1;
        }

        private void Write(TextWriter screen, Element element, string indent)
        {
            // An invisible or fully transparent element is skipped together with all its children.
            if (element is VisualElement visual && (!visual.IsVisible || visual.Opacity == 0))
                return;
            var tappable = element is View tapView && tapView.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            var number = tappable ? $"[{Number(element)}] " : "";
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrEmpty(label.Text))
                        screen.WriteLine($"{indent}{number}{label.Text}");
                    return;
                case SearchBar searchBar:
                    screen.WriteLine($"{indent}[{Number(searchBar)}] search '{searchBar.Placeholder}': {searchBar.Text}");
                    return;
                case Entry entry:
                    // A password prints one star per character, so "abc" shows as "***"; null text
                    // prints as nothing.
                    var text = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    screen.WriteLine($"{indent}[{Number(entry)}] entry '{entry.Placeholder}': {text}");
                    return;
                case Button button:
                    screen.WriteLine($"{indent}[{Number(button)}] button {button.Text}{(button.IsEnabled ? "" : " (disabled)")}");
                    return;
                case ImageButton imageButton:
                    // Only a file image source shows its file name; other sources leave it blank.
                    screen.WriteLine($"{indent}[{Number(imageButton)}] image button {(imageButton.Source as FileImageSource)?.File}{(imageButton.IsEnabled ? "" : " (disabled)")}");
                    return;
                case Image image:
                    // An image that cannot be tapped prints nothing.
                    if (tappable)
                        screen.WriteLine($"{indent}{number}image {(image.Source as FileImageSource)?.File}");
                    return;
                case Switch toggle:
                    screen.WriteLine($"{indent}[{Number(toggle)}] switch {(toggle.IsToggled ? "on" : "off")}");
                    return;
                case Picker picker:
                    var choices = string.Join(", ", picker.Items.Select((choice, i) => $"{i} {choice}"));
                    screen.WriteLine($"{indent}[{Number(picker)}] picker '{picker.Title}': {picker.SelectedItem} ({choices})");
                    return;
                case ListView list:
                    // Rows are not numbered themselves; select and menu take the list's number
                    // plus the row index. Only ViewCell rows show their content.
                    screen.WriteLine($"{indent}[{Number(list)}] list of {list.TemplatedItems.Count}");
                    for (var i = 0; i < list.TemplatedItems.Count; i++)
                    {
                        var cell = list.TemplatedItems[i];
                        var actions = cell.ContextActions.Any() ? $" (menu: {string.Join(", ", cell.ContextActions.Select(m => m.Text))})" : "";
                        screen.WriteLine($"{indent}  item {i}{actions}:");
                        Write(screen, (cell as ViewCell)?.View, indent + "    ");
                    }
                    return;
                case WebView webView:
                    screen.WriteLine($"{indent}web view: {WebText(webView.Source)}");
                    return;
                case ActivityIndicator indicator:
                    // Printed for any visible indicator, whatever its IsRunning is.
                    screen.WriteLine($"{indent}(working)");
                    return;
            }
            // A tappable element of another kind, such as a layout, gets its own numbered line,
            // and its children follow at the same indent.
            if (tappable)
                screen.WriteLine($"{indent}{number}(tappable)");
            // Other elements are walked through their logical children; null content ends the
            // walk.
            if (element != null)
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Write(screen, child, indent);
        }

        /// <summary>
        /// A URL source prints its URL. HTML has its tags turned into spaces before entities are
        /// decoded, so "&lt;p&gt;A&amp;amp;B&lt;/p&gt;" gives "A&amp;B". Whitespace runs become
        /// single spaces and text over 300 characters is cut to 300 plus "...". Any other source
        /// prints empty.
        /// </summary>
        private static string WebText(WebViewSource source)
        {
            if (source is UrlWebViewSource url)
                return url.Url;
            var html = (source as HtmlWebViewSource)?.Html ?? "";
            var text = Regex.Replace(System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", " ")), @"\s+", " ").Trim();
            return text.Length > 300 ? text.Substring(0, 300) + "..." : text;
        }
    }
}
