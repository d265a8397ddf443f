// Stands in for the phone the app runs on: the Xamarin.Forms platform (its services, the
// renderers, the dialogs) and the user's hands. It starts the app on its one main loop and takes
// commands, one a line, answering each with what the screen then shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    sealed partial class Handset : IDisposable
    {
        /// <summary>How long a command may keep the app busy before the phone answers anyway.</summary>
        public static TimeSpan Cap { get; set; } = TimeSpan.FromSeconds(15);

        static Handset current;

        readonly PhoneLoop loop = new PhoneLoop();
        readonly Screen screen;
        readonly List<object> dialogs = new List<object>();
        readonly List<string> notes = new List<string>();

        /// <summary>
        /// Starts the app of that project ("ZalteVan" or "Carousel") talking to the server at that
        /// URL, on a fresh device (nothing stored), or on one holding what Stored gave.
        /// </summary>
        public Handset(string project, string serverUrl, object stored = null)
        {
            current = this;
            HttpWatch.Start();
            Preferences.Clear();
            SecureStorage.RemoveAll();
            Store.Restore(stored);
            Geolocation.DeviceLocation = null;
            screen = new Screen(Crash, page => Tell($"(passed {page.GetType().FullName}: {string.Join(" | ", screen.Walk(page).Select(Screen.TextOf).Where(t => !string.IsNullOrWhiteSpace(t)).Distinct())})"));
            loop.AfterEach = screen.Update;
            loop.Crashed = Crash;
            Device.PlatformServices = new PhonePlatformServices(loop, Tell);
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new PhoneSystemResources());
            // Xamarin.Forms on Android shows these alerts, action sheets and prompts as native
            // dialogs that the user answers by touch. This phone only adds each one to the dialogs
            // list, where it stays until an answer or back command sets its result. Meanwhile
            // Execute turns down every command except show, answer, back, location and steps.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Open(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Open(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (page, args) => Open(args));
            DeviceActions.Opened += Tell;
            try
            {
                loop.Invoke(() =>
                {
                    StartApp(project, serverUrl);
                    return 0;
                });
            }
            catch
            {
                Dispose();
                throw;
            }
            Settle();
        }

        /// <summary>What the app stored on the device (preferences and secure storage).</summary>
        public object Stored => Store.Copy();

        /// <summary>The type of the page the user sees.</summary>
        public string PageType => loop.Invoke(() => Screen.VisiblePage?.GetType().FullName);

        /// <summary>The last thing the phone handed to another app ("dial: ...", "open: ...", "share: ...").</summary>
        public string LastOpened => DeviceActions.Last;

        /// <summary>
        /// Runs one command and answers what happened on the way (things opened, errors) and then
        /// what the screen shows.
        /// </summary>
        public string Run(string command)
        {
            command = command.Trim();
            // Waiting runs off the loop, so that the work each tick hands to the loop runs before the next.
            var reply = command.Split(' ')[0] == "wait" ? Wait(command.Substring(4).Trim()) : loop.Invoke(() => Execute(command));
            if (!string.IsNullOrEmpty(reply))
                Tell(reply);
            Settle();
            var shown = loop.Invoke(Show);
            lock (notes)
            {
                var text = string.Concat(notes.Select(n => n + Environment.NewLine)) + shown;
                notes.Clear();
                return text;
            }
        }

        void Open(object dialog)
        {
            dialogs.Add(dialog);
            loop.UserMustAnswer();
        }

        /// <summary>An exception the app let out (it would crash a real phone): its message and where.</summary>
        void Crash(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            var where = (e.StackTrace ?? "").Split('\n').Take(8).Select(l => l.TrimEnd());
            Tell($"app error: {e.GetType().Name}: {e.Message}{Environment.NewLine}{string.Join(Environment.NewLine, where)}");
        }

        void Tell(string note)
        {
            lock (notes)
                notes.Add(note);
        }

        void Settle()
        {
            if (!loop.WaitIdle(Cap))
                Tell($"(the app was still busy after {Cap.TotalSeconds:0} s)");
        }

        string Execute(string command)
        {
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command.Substring(0, space);
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            if (dialogs.Count > 0 && verb != "show" && verb != "answer" && verb != "back" && verb != "location" && verb != "steps")
                return "a dialog is open: answer it (or press back) first";
            try
            {
                switch (verb)
                {
                    case "":
                    case "show":
                        return null;
                    case "type":
                        var nameEnd = rest.IndexOf(' ');
                        return nameEnd < 0 ? Type(rest, "") : Type(rest.Substring(0, nameEnd), Unquote(rest.Substring(nameEnd + 1)));
                    case "tap":
                        return Tap(rest);
                    case "tab":
                        return Tab(Unquote(rest));
                    case "menu":
                        return Menu(Unquote(rest));
                    case "back":
                        return Back();
                    case "answer":
                        return Answer(Unquote(rest));
                    case "scan":
                        return Scan(Unquote(rest));
                    case "steps":
                        return int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out var steps) ? Steps(steps) : "usage: steps N";
                    case "location":
                        var parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                            || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                            return "usage: location LAT LON";
                        Geolocation.DeviceLocation = new Location(latitude, longitude, 0);
                        return null;
                    default:
                        return $"unknown command '{verb}' (show, type NAME TEXT, tap NAME|\"TEXT\", tab TEXT, menu TEXT, back, answer TEXT, scan TEXT, steps N, location LAT LON, wait SECONDS, start, quit)";
                }
            }
            catch (Refused e)
            {
                return e.Message;
            }
            catch (Exception e)
            {
                Crash(e);
                return null;
            }
        }

        /// <summary>What the phone says when a command cannot be done on this screen.</summary>
        sealed class Refused : Exception
        {
            public Refused(string message)
                : base(message)
            {
            }
        }

        static string Unquote(string text) =>
            text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;

        IEnumerable<Element> OnScreen() => Screen.VisiblePage is Page page ? screen.Walk(page) : Enumerable.Empty<Element>();

        Element Named(string name) => OnScreen().FirstOrDefault(e => Screen.NameOf(e) == name);

        Element Showing(string text)
        {
            var all = OnScreen().Select(e => (element: e, text: Screen.TextOf(e)?.Trim())).Where(e => !string.IsNullOrEmpty(e.text)).ToList();
            return all.FirstOrDefault(e => e.text == text).element
                ?? all.FirstOrDefault(e => string.Equals(e.text, text, StringComparison.CurrentCultureIgnoreCase)).element
                ?? all.FirstOrDefault(e => e.text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0).element
                // A picture that takes a tap shows its address.
                ?? OnScreen().FirstOrDefault(e => Screen.Tappable(e) && Screen.PictureOf(e) == text);
        }

        /// <summary>"NAME#N": the N-th row (from 1) of the list named NAME.</summary>
        Element Row(string target)
        {
            var hash = target.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(target.Substring(hash + 1), out var number) || number < 1)
                return null;
            var list = Named(target.Substring(0, hash));
            return list == null ? null : screen.Rows(list).Skip(number - 1).FirstOrDefault();
        }

        // ---- the commands ----

        string Type(string name, string text)
        {
            var element = Named(name);
            if (element == null)
                return $"no input named {name} on screen";
            return TypeInto(element, text) ? null : $"{name} ({element.GetType().Name}) takes no typing";
        }

        /// <summary>Types into the input, or picks the item or date; else into the first input inside it.</summary>
        bool TypeInto(Element element, string text)
        {
            if (element is VisualElement visual && !visual.IsEnabled)
                throw new Refused($"{Screen.NameOf(element) ?? element.GetType().Name} is disabled");
            if (element is Picker picker)
            {
                var index = picker.Items.IndexOf(text);
                if (index < 0)
                    throw new Refused($"the picker has no item '{text}' (items: {string.Join(", ", picker.Items)})");
                // A real Picker opens a list for the user to choose from. Here the matching item
                // is selected at once and no list is shown. The text must equal an item exactly,
                // case included, because IndexOf compares by plain string equality.
                picker.SelectedIndex = index;
                return true;
            }
            if (element is DatePicker datePicker)
            {
                // A real DatePicker opens a calendar dialog. Here the date is set straight from
                // the text, parsed in the invariant culture, and no dialog appears.
                datePicker.Date = DateTime.Parse(text, CultureInfo.InvariantCulture);
                return true;
            }
            if (element is InputView input)
            {
                // Keys one at a time, as the keyboard does, so behaviours and masks see each one.
                SetFocus(input, true);
                // An entry whose focus opened a date picker takes the date there.
                if (OnScreen().FirstOrDefault(e => e.GetType().GetMethod("PickDate", new[] { typeof(DateTime) }) != null) is Element opened)
                    return TypeInto(opened, text);
                input.Text = "";
                foreach (var key in text)
                    if ((input.Text ?? "").Length < input.MaxLength)
                        input.Text += key;
                SetFocus(input, false);
                (input as IEntryController)?.SendCompleted();
                return true;
            }
            // A stand-in date picker's own way to pick a date (and press OK).
            var pick = element.GetType().GetMethods().FirstOrDefault(m => m.Name.StartsWith("Pick", StringComparison.Ordinal)
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(DateTime));
            if (pick != null)
            {
                pick.Invoke(element, new object[] { DateTime.Parse(text, CultureInfo.InvariantCulture) });
                return true;
            }
            // A stand-in list of choices: the item shown as the text (its own text, or one of its
            // string properties) becomes the selected one.
            if (Screen.Property(element, "ItemsSource")?.GetValue(element) is IEnumerable items)
            {
                var list = items.Cast<object>().ToList();
                var item = list.FirstOrDefault(i => Convert.ToString(i, CultureInfo.InvariantCulture) == text
                    || i != null && i.GetType().GetProperties().Any(p => p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 && (string)p.GetValue(i) == text));
                var selectedItem = Screen.Property(element, "SelectedItem");
                var selectedIndex = Screen.Property(element, "SelectedIndex");
                if (selectedItem?.CanWrite == true || selectedIndex?.CanWrite == true)
                {
                    if (item == null)
                        throw new Refused($"there is no item '{text}' to choose");
                    if (selectedItem?.CanWrite == true)
                        selectedItem.SetValue(element, item);
                    else
                        selectedIndex.SetValue(element, list.IndexOf(item));
                    return true;
                }
            }
            var value = Screen.Property(element, "Value");
            if (value != null && value.CanWrite)
            {
                var type = Nullable.GetUnderlyingType(value.PropertyType) ?? value.PropertyType;
                value.SetValue(element, type == typeof(object) || type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
                return true;
            }
            var inner = screen.Walk(element).Skip(1).FirstOrDefault(e => e is InputView || e is Picker || e is DatePicker);
            return inner != null && TypeInto(inner, text);
        }

        static void SetFocus(Element element, bool focused)
        {
            var key = typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null) as BindablePropertyKey;
            if (element is VisualElement && key != null)
                ((IElementController)element).SetValueFromRenderer(key, focused);
        }

        string Tap(string target)
        {
            var quoted = target.Length >= 2 && target[0] == '"' && target[target.Length - 1] == '"';
            var element = quoted ? Showing(Unquote(target)) : Named(target) ?? Row(target) ?? Showing(target);
            if (element == null)
                return $"nothing on screen is named or shows '{Unquote(target)}'";
            // A tappable part of a label's formatted text: the one showing the text, or the only one.
            if (element is Label label && label.IsEnabled && Screen.TappableSpans(label) is List<Span> spans && spans.Count > 0)
            {
                var span = spans.FirstOrDefault(sp => !string.IsNullOrWhiteSpace(sp.Text) && Unquote(target).IndexOf(sp.Text.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0)
                    ?? (spans.Count == 1 ? spans[0] : null);
                if (span != null)
                {
                    foreach (var recognizer in span.GestureRecognizers.OfType<TapGestureRecognizer>())
                        recognizer.SendTapped(label);
                    return null;
                }
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                // An input-transparent view lets the tap through to the view under it.
                if (InputTransparent(e))
                    continue;
                if (e is VisualElement visual && !visual.IsEnabled)
                    return $"{Screen.NameOf(e) ?? e.GetType().Name} is disabled";
                if (TapOne(e))
                    return null;
            }
            return $"tapping '{Unquote(target)}' does nothing";
        }

        static bool InputTransparent(Element element) =>
            element is VisualElement visual && visual.InputTransparent
            || element.Parent is Layout layout && layout.CascadeInputTransparent && InputTransparent(layout);

        bool TapOne(Element element)
        {
            switch (element)
            {
                case IButtonController button:
                    button.SendPressed();
                    button.SendReleased();
                    button.SendClicked();
                    return true;
                case CheckBox check:
                    check.IsChecked = !check.IsChecked;
                    return true;
                case Cell cell when cell.Parent is ListView listView:
                    var index = ((IList)((ITemplatedItemsView<Cell>)listView).TemplatedItems).IndexOf(cell);
                    listView.NotifyRowTapped(index, cell);
                    return true;
            }
            if (Screen.TapMethod(element) is MethodInfo tap)
            {
                tap.Invoke(element, null);
                return true;
            }
            if (element is View view)
            {
                var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                foreach (var recognizer in taps)
                    recognizer.SendTapped(view);
                if (taps.Count > 0)
                    return true;
                if (screen.ItemOf(view) is Tuple<Element, object> row)
                    return TapItem(row.Item1, row.Item2);
            }
            return false;
        }

        /// <summary>A tap on a row of a list: the stand-in's TapItem(item), else the list's selection.</summary>
        static bool TapItem(Element list, object item)
        {
            var tapItem = list.GetType().GetMethod("TapItem", new[] { typeof(object) });
            if (tapItem != null)
            {
                tapItem.Invoke(list, new[] { item });
                return true;
            }
            if (list is SelectableItemsView selectable && selectable.SelectionMode == SelectionMode.None)
                return false;
            var selected = Screen.Property(list, "SelectedItem");
            if (selected == null || !selected.CanWrite)
                return false;
            selected.SetValue(list, item);
            return true;
        }

        string Tab(string label)
        {
            // A tab bar drawn by the page itself (a Sharpnado TabHostView in the page's template).
            foreach (var host in OnScreen().Where(e => Screen.Property(e, "Tabs")?.GetValue(e) is IEnumerable && Screen.Property(e, "SelectedIndex") != null).ToList())
            {
                var tabs = ((IEnumerable)Screen.Property(host, "Tabs").GetValue(host)).Cast<object>().ToList();
                var index = tabs.FindIndex(t => t is Element tab && Screen.TextOf(tab) == label);
                if (index < 0)
                    continue;
                var tabView = (Element)tabs[index];
                if (!TapOne(tabView))
                    Screen.Property(host, "SelectedIndex").SetValue(host, index);
                return null;
            }
            if (Screen.TopRoot is Shell shell && shell.CurrentItem != null)
            {
                var sections = ((IShellItemController)shell.CurrentItem).GetItems();
                var section = sections.FirstOrDefault(s => s.Title == label);
                if (section != null)
                {
                    if (section == shell.CurrentItem.CurrentItem)
                        _ = section.Navigation.PopToRootAsync();
                    else
                        ((IShellItemController)shell.CurrentItem).ProposeSection(section, true);
                    return null;
                }
                var content = shell.CurrentItem.CurrentItem?.Items.FirstOrDefault(c => c.Title == label);
                if (content != null)
                {
                    shell.CurrentItem.CurrentItem.CurrentItem = content;
                    return null;
                }
            }
            return $"no tab '{label}' on screen";
        }

        string Menu(string title)
        {
            if (!(Screen.TopRoot is Shell shell))
                return "this screen has no menu";
            var items = ((IShellController)shell).GenerateFlyoutGrouping().SelectMany(g => g).ToList();
            string TitleOf(Element e) => e is BaseShellItem item ? item.Title : (e as MenuItem)?.Text;
            if (title.Length == 0)
            {
                // The user opens the side menu and reads it (its header, then its items); it closes again.
                shell.FlyoutIsPresented = true;
                var lines = (shell.FlyoutHeader is Element header ? screen.Walk(header).Select(e => Screen.Describe(e, false)).Where(l => l != null) : Enumerable.Empty<string>())
                    .Concat(items.Select(e => $"item \"{TitleOf(e)}\"")).ToList();
                shell.FlyoutIsPresented = false;
                return "side menu:" + string.Concat(lines.Select(l => Environment.NewLine + "  " + l));
            }
            var chosen = items.FirstOrDefault(e => TitleOf(e) == title);
            if (chosen == null)
                return $"the menu has no '{title}' (menu: {string.Join(", ", items.Select(TitleOf))})";
            shell.FlyoutIsPresented = true;
            ((IShellController)shell).OnFlyoutItemSelected(chosen);
            shell.FlyoutIsPresented = false;
            return null;
        }

        string Back()
        {
            // The back button cancels an open dialog.
            switch (dialogs.LastOrDefault())
            {
                case AlertArguments alert:
                    return Answer(alert.Cancel);
                case ActionSheetArguments sheet:
                    sheet.SetResult(sheet.Cancel);
                    dialogs.Remove(sheet);
                    return null;
                case PromptArguments prompt:
                    prompt.SetResult(null);
                    dialogs.Remove(prompt);
                    return null;
            }
            // Else the activity on top takes the key.
            var activity = Android.App.Host.Top;
            if (activity == null)
                return "no app on screen";
            activity.OnBackPressed();
            return null;
        }

        string Answer(string text)
        {
            var dialog = dialogs.LastOrDefault();
            switch (dialog)
            {
                case AlertArguments alert:
                    if (string.Equals(text, alert.Accept, StringComparison.CurrentCultureIgnoreCase))
                        alert.SetResult(true);
                    else if (string.Equals(text, alert.Cancel, StringComparison.CurrentCultureIgnoreCase))
                        alert.SetResult(false);
                    else
                        return $"the dialog has no button '{text}'";
                    break;
                case ActionSheetArguments sheet:
                    var button = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel })
                        .FirstOrDefault(b => string.Equals(b, text, StringComparison.CurrentCultureIgnoreCase));
                    if (button == null)
                        return $"the dialog has no button '{text}'";
                    sheet.SetResult(button);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(string.Equals(text, prompt.Cancel, StringComparison.CurrentCultureIgnoreCase) ? null : text);
                    break;
                default:
                    return "no dialog is open";
            }
            dialogs.Remove(dialog);
            return null;
        }

        /// <summary>The user waits that many seconds: the phone's clock runs the app's timers due in that time.</summary>
        string Wait(string seconds)
        {
            if (!double.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out var span) || span < 0)
                return "usage: wait SECONDS";
            try
            {
                loop.Advance(TimeSpan.FromSeconds(span));
            }
            catch (InvalidOperationException e) when (e.InnerException != null)
            {
                Crash(e.InnerException);
            }
            return null;
        }

        string Scan(string text)
        {
            foreach (var element in OnScreen())
            {
                var read = element.GetType().GetMethod("Read", new[] { typeof(string) });
                if (read != null)
                    return read.Invoke(element, new object[] { text }) is false ? "the camera is not scanning now" : null;
            }
            return "no camera scanner on screen";
        }

        // ---- what the screen shows ----

        string Show()
        {
            screen.Seen();
            var text = new StringBuilder();
            var chain = Screen.VisibleChain();
            var page = chain.LastOrDefault();
            if (page == null)
                return "(nothing on screen)" + Environment.NewLine;
            var modal = Screen.MainPage.Navigation.ModalStack.Count > 0 || page is PopupPage ? " (modal)" : "";
            text.AppendLine($"page: {page.GetType().FullName} \"{page.Title}\"{modal}");
            if (chain.FirstOrDefault() is Shell shell && shell.CurrentItem is ShellItem item
                && ((IShellItemController)item).ShowTabs && Shell.GetTabBarIsVisible(page))
                text.AppendLine("tabs: " + string.Join(" | ", ((IShellItemController)item).GetItems().Select(s => s == item.CurrentItem ? $"[{s.Title}]" : s.Title)));
            var described = new Dictionary<Element, string>();
            var rows = new Dictionary<Element, string>();
            foreach (var element in screen.Walk(page))
            {
                if (Screen.IsList(element))
                {
                    var number = 0;
                    foreach (var row in screen.Rows(element))
                        rows[row] = $"row {Screen.NameOf(element) ?? element.GetType().Name}#{++number}";
                }
                if (rows.TryGetValue(element, out var rowLine))
                    text.Append("  ").AppendLine(rowLine);
                var inRow = rows.ContainsKey(element) || Ancestors(element).Any(rows.ContainsKey);
                if (!(Screen.Describe(element, inRow) is string line))
                    continue;
                // A control's own label repeats the text the control already showed.
                var own = Screen.TextOf(element);
                if (Screen.NameOf(element) == null && own != null && Ancestors(element).Any(a => described.TryGetValue(a, out var shown) && shown == own))
                    continue;
                described[element] = own;
                text.Append("  ").AppendLine(line);
            }
            foreach (var dialog in dialogs)
                text.AppendLine(DescribeDialog(dialog));
            return text.ToString();
        }

        static IEnumerable<Element> Ancestors(Element element)
        {
            for (var parent = element.Parent; parent != null && !(parent is Page); parent = parent.Parent)
                yield return parent;
        }

        static string DescribeDialog(object dialog)
        {
            string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => !string.IsNullOrEmpty(b)).Select(b => $" [{b}]"));
            switch (dialog)
            {
                case AlertArguments alert:
                    return $"dialog: alert \"{alert.Title}\" \"{alert.Message}\"{Buttons(alert.Accept, alert.Cancel)}";
                case ActionSheetArguments sheet:
                    return $"dialog: choice \"{sheet.Title}\"{Buttons(sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray())}";
                case PromptArguments prompt:
                    return $"dialog: prompt \"{prompt.Title}\" \"{prompt.Message}\"{Buttons(prompt.Accept, prompt.Cancel)}";
                default:
                    return "dialog: ?";
            }
        }

        public void Dispose()
        {
            if (current == this)
                current = null;
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            DeviceActions.Opened -= Tell;
            loop.Dispose();
            HttpWatch.Stop();
        }
    }
}
