// Stands in for the renderers of the Xamarin.Forms Android platform: it works out which pages are
// on screen (main page, shell section, navigation and modal stacks, popups), lays them out on the
// phone's screen, sends them OnAppearing / OnDisappearing as they come and go, and reads the views on
// screen as text: what they show, their x:Name, and which ones take a tap or typing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace HeadlessPhone
{
    sealed class Screen
    {
        List<Page> shown = new List<Page>();
        readonly HashSet<Page> laidOut = new HashSet<Page>();
        readonly HashSet<string> failures = new HashSet<string>();
        // Views made from the item templates of lists, per list and item, with the item they show.
        readonly ConditionalWeakTable<Element, Dictionary<object, View>> itemViews = new ConditionalWeakTable<Element, Dictionary<object, View>>();
        readonly ConditionalWeakTable<View, Tuple<Element, object>> itemOf = new ConditionalWeakTable<View, Tuple<Element, object>>();

        // The pages that came on screen since the user last looked (Phone.Show).
        readonly HashSet<Page> unseen = new HashSet<Page>();
        readonly Action<Exception> failed;
        readonly Action<Page> passed;

        public Screen(Action<Exception> failed, Action<Page> passed)
        {
            this.failed = failed;
            this.passed = passed;
        }

        /// <summary>The user looks at the screen: the pages on it count as seen.</summary>
        public void Seen() => unseen.Clear();

        public static Page MainPage => Application.Current?.MainPage;

        /// <summary>The popup on top, else the modal page on top, else the main page.</summary>
        public static Page TopRoot => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ModalRoot;

        /// <summary>The modal page on top, or the main page.</summary>
        static Page ModalRoot
        {
            get
            {
                var main = MainPage;
                var modals = main?.Navigation.ModalStack;
                return modals != null && modals.Count > 0 ? modals[modals.Count - 1] : main;
            }
        }

        /// <summary>The pages on screen, from the top root down to the page the user sees.</summary>
        public static List<Page> VisibleChain()
        {
            var chain = new List<Page>();
            for (var page = TopRoot; page != null && !chain.Contains(page); page = Inner(page))
                chain.Add(page);
            return chain;
        }

        public static Page VisiblePage => VisibleChain().LastOrDefault();

        /// <summary>The popups and, under them, the pages they are drawn over.</summary>
        static List<Page> UnderPopups()
        {
            var pages = new List<Page>(PopupNavigation.Instance.PopupStack);
            if (pages.Count > 0)
                for (var page = ModalRoot; page != null && !pages.Contains(page); page = Inner(page))
                    pages.Add(page);
            return pages;
        }

        static Page Inner(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    var section = shell.CurrentItem?.CurrentItem;
                    if (section?.CurrentItem == null)
                        return null;
                    var content = ((IShellContentController)section.CurrentItem).GetOrCreateContent();
                    var stack = section.Stack;
                    return stack.Count > 1 && stack[stack.Count - 1] != null ? stack[stack.Count - 1] : content;
                case IPageContainer<Page> container:
                    return container.CurrentPage;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Sends OnDisappearing to the pages that left the screen and OnAppearing to those that came
        /// (Xamarin.Forms ignores a repeat of either), as the platform does after each change.
        /// </summary>
        public void Update()
        {
            try
            {
                Reconcile();
            }
            catch (Exception e)
            {
                // Told once: the same failure would come back after each piece of work.
                if (failures.Add(e.GetType().Name + e.Message))
                    failed(e);
            }
        }

        void Reconcile()
        {
            var now = VisibleChain();
            var before = shown;
            // A popup (Rg.Plugins.Popup) is drawn over the pages under it, which stay on screen.
            var staying = now.Concat(UnderPopups()).ToList();
            // The main page under a modal one stays (a Shell counts its modal pages as its own).
            foreach (var page in before.AsEnumerable().Reverse().Where(p => !staying.Contains(p) && p != MainPage).ToList())
            {
                // A page that came and went within one command is told of, so what it said is not lost.
                if (unseen.Remove(page))
                    passed(page);
                page.SendDisappearing();
            }
            shown = staying;
            foreach (var page in now)
            {
                ((IVisualElementController)page).IsPlatformEnabled = true;
                if (laidOut.Add(page))
                {
                    try
                    {
                        // A renderer for each view, then the page laid out on the whole screen.
                        foreach (var element in Walk(page))
                        {
                        }
                        page.Layout(new Rectangle(0, 0, PhoneDeviceInfo.Width, PhoneDeviceInfo.Height));
                    }
                    catch (Exception e)
                    {
                        failed(e);
                    }
                }
                if (page == now[now.Count - 1] && !before.Contains(page))
                    unseen.Add(page);
                page.SendAppearing();
            }
        }

        // ---- reading the views on screen ----

        /// <summary>The elements on screen under the element, depth first, visible ones only.</summary>
        public IEnumerable<Element> Walk(Element root)
        {
            var stack = new Stack<Element>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var element = stack.Pop();
                if (element is VisualElement visual)
                {
                    if (!visual.IsVisible)
                        continue;
                    ((IVisualElementController)visual).IsPlatformEnabled = true;
                }
                yield return element;
                var children = Children(element).ToList();
                for (var i = children.Count - 1; i >= 0; i--)
                    if (children[i] != null)
                        stack.Push(children[i]);
            }
        }

        IEnumerable<Element> Children(Element element)
        {
            if (element is ListView listView)
                return ((ITemplatedItemsView<Cell>)listView).TemplatedItems.Cast<Cell>()
                    .Select(cell => cell is ViewCell viewCell ? (Element)viewCell.View : cell);
            if (element is ViewCell cellWithView)
                return new[] { cellWithView.View };
            if (!(element is Layout) && ListItems(element) is IEnumerable items)
                return ItemViews(element, items);
            return ((IElementController)element).LogicalChildren;
        }

        /// <summary>A list that makes its rows from an item template.</summary>
        public static bool IsList(Element element) => Property(element, "ItemTemplate")?.PropertyType == typeof(DataTemplate);

        /// <summary>The rows of a list on screen, in order.</summary>
        public IEnumerable<Element> Rows(Element list) =>
            Children(list).Where(row => row != null && (!(row is VisualElement visual) || visual.IsVisible));

        /// <summary>The items of a list that makes its rows from an ItemTemplate (CollectionView, stand-in lists).</summary>
        static IEnumerable ListItems(Element element)
        {
            if (Property(element, "ItemTemplate")?.PropertyType != typeof(DataTemplate))
                return null;
            return Property(element, "ItemsSource")?.GetValue(element) as IEnumerable ?? Array.Empty<object>();
        }

        IEnumerable<Element> ItemViews(Element list, IEnumerable items)
        {
            var views = itemViews.GetOrCreateValue(list);
            var template = (DataTemplate)Property(list, "ItemTemplate").GetValue(list);
            var result = new List<Element>();
            foreach (var item in items)
            {
                if (item == null || template == null)
                    continue;
                if (!views.TryGetValue(item, out var view))
                {
                    var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template;
                    var content = chosen?.CreateContent();
                    view = content as View ?? (content as ViewCell)?.View;
                    if (view == null)
                        continue;
                    view.BindingContext = item;
                    if (list is ItemsView itemsView)
                        itemsView.AddLogicalChild(view);
                    else
                        view.Parent = list;
                    views[item] = view;
                    itemOf.AddOrUpdate(view, Tuple.Create(list, item));
                }
                result.Add(view);
            }
            if (result.Count == 0 && Property(list, "EmptyView")?.GetValue(list) is View empty)
                result.Add(empty);
            return result;
        }

        /// <summary>The list and item that a view made from an item template shows, if it is one.</summary>
        public Tuple<Element, object> ItemOf(View view) => itemOf.TryGetValue(view, out var item) ? item : null;

        static readonly FieldInfo namesField = typeof(NameScope).GetField("_names", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The element's x:Name (from its name scope), else its StyleId or AutomationId.</summary>
        public static string NameOf(Element element)
        {
            for (var scopeOwner = element; scopeOwner != null; scopeOwner = scopeOwner.Parent)
            {
                if (NameScope.GetNameScope(scopeOwner) is NameScope scope)
                {
                    var names = (IDictionary)namesField?.GetValue(scope);
                    if (names != null)
                        foreach (DictionaryEntry entry in names)
                            if (ReferenceEquals(entry.Value, element))
                                return (string)entry.Key;
                }
            }
            return element.StyleId ?? element.AutomationId;
        }

        /// <summary>The text a view shows (or holds, for an input).</summary>
        public static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText != null ? label.FormattedText.ToString() : label.Text;
                case CheckBox check:
                    return check.IsChecked ? "checked" : "unchecked";
                case Picker picker:
                    return picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "";
                case DatePicker date:
                    return date.Date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
                case WebView web:
                    // The page's text (its tags dropped), or the address it opens.
                    return web.Source is HtmlWebViewSource html && html.Html != null
                        ? System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html.Html, "<!--.*?-->|<[^>]*>", " "), @"\s+", " ").Trim()
                        : (web.Source as UrlWebViewSource)?.Url;
            }
            foreach (var name in new[] { "Text", "Label", "Value", "MarkdownText", "Markdown" })
            {
                var value = Property(element, name)?.GetValue(element);
                if (value is string text)
                    return text;
                if (value != null && (value.GetType().IsPrimitive || value is decimal))
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return null;
        }

        /// <summary>The public property of that name, the most derived one where a stand-in hides another.</summary>
        public static PropertyInfo Property(object target, string name) =>
            target.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);

        /// <summary>The text on one line, with the glyphs of icon fonts as \uXXXX.</summary>
        static string Printable(string text) =>
            string.Concat(text.Select(c => c == '\n' ? "\\n" : char.GetUnicodeCategory(c) == System.Globalization.UnicodeCategory.PrivateUse ? $"\\u{(int)c:x4}" : c.ToString()));

        /// <summary>The hint an input shows while empty.</summary>
        static string HintOf(Element element)
        {
            foreach (var name in new[] { "Placeholder", "Hint", "Title" })
                if (Property(element, name)?.GetValue(element) is string hint && !string.IsNullOrEmpty(hint))
                    return hint;
            return null;
        }

        public static bool TakesInput(Element element) =>
            element is InputView || element is CheckBox || element is Picker || element is DatePicker;

        public static bool Tappable(Element element) =>
            element is IButtonController
            || element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
            || element is Label label && TappableSpans(label).Count > 0
            || TapMethod(element) != null;

        /// <summary>The parts of a label's formatted text that take a tap.</summary>
        public static List<Span> TappableSpans(Label label) =>
            label.FormattedText?.Spans.Where(span => span.GestureRecognizers.OfType<TapGestureRecognizer>().Any()).ToList() ?? new List<Span>();

        /// <summary>A stand-in control's own tap: a public SendClicked() or Tap() of a type outside Xamarin.Forms.</summary>
        public static MethodInfo TapMethod(Element element)
        {
            if (element.GetType().Assembly == typeof(View).Assembly)
                return null;
            return new[] { "SendClicked", "Tap" }.Select(n => element.GetType().GetMethod(n, Type.EmptyTypes)).FirstOrDefault(m => m != null);
        }

        /// <summary>The picture an image shows (its file or address).</summary>
        public static string PictureOf(Element element)
        {
            switch (Property(element, "Source")?.GetValue(element))
            {
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case FileImageSource file:
                    return file.File;
                case string path:
                    return path;
                default:
                    return null;
            }
        }

        /// <summary>
        /// One line for a view that shows text or takes input, else null; in a list's row (or when
        /// tapped) a picture counts as what the view shows.
        /// </summary>
        public static string Describe(Element element, bool inRow)
        {
            if (element is Page)
                return null;
            var text = TextOf(element) ?? (inRow || Tappable(element) ? PictureOf(element) : null);
            var input = TakesInput(element);
            var tap = Tappable(element);
            var name = NameOf(element);
            var hint = input || Property(element, "Hint") != null ? HintOf(element) : null;
            if (string.IsNullOrEmpty(text) && !input && !(tap && name != null) && hint == null)
                return null;
            var line = new StringBuilder(element.GetType().Name);
            if (name != null)
                line.Append(' ').Append(name);
            if (text != null)
                line.Append(" \"").Append(Printable(text)).Append('"');
            if (hint != null)
                line.Append(" hint=\"").Append(hint).Append('"');
            if (Property(element, "HasError")?.GetValue(element) is true)
                line.Append(" error=\"").Append(Property(element, "ErrorText")?.GetValue(element)).Append('"');
            if (element is VisualElement visual && !visual.IsEnabled)
                line.Append(" (disabled)");
            else if (tap && !(element is Button))
                line.Append(" (tap)");
            return line.ToString();
        }
    }
}
