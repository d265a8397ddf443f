/*
 * Turns a notification's text into a stack of labels. Setting Text clears the stack, pulls up to
 * four phone or web links out of the text with regular expressions, and adds each as a tappable
 * label. The remaining text goes into a plain label placed on top. The tap commands come from
 * ParentContext, which must hold the page view model before Text is set, because the links are
 * built at that moment.
 */
using System;
using System.Text.RegularExpressions;
using AlneTra.ZalteVan.ViewModels;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.Controls
{
    public class NotificationItemStack : StackLayout
    {
        /// <summary>
        /// Holds the page view model that supplies the phone and URL commands for the link labels.
        /// </summary>
        public static readonly BindableProperty ParentContextProperty = BindableProperty.Create(propertyName: "ParentContext", returnType: typeof(object), declaringType: typeof(NotificationItemStack), propertyChanged: OnParentContextPropertyChanged);

        public object ParentContext
        {
            set => SetValue(ParentContextProperty, value);
            get => GetValue(ParentContextProperty);
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(object), typeof(NotificationItemStack), propertyChanged: OnTextChanged);

        public object Text
        {
            set => SetValue(TextProperty, value);
            get => GetValue(TextProperty);
        }

        /// <summary>
        /// The greedy prefix cannot cross a newline, so group 1 is the rest of the line before the
        /// marker. For example, "Call us: tel:*123" gives group 1 "Call us: " and group 2 "*123".
        /// </summary>
        private static readonly Regex telRegex = new Regex(@"(.*:\s*)tel:([\*0-9]*)", RegexOptions.Compiled);
        private static readonly Regex urlRegex = new Regex(@"(.*:\s*)url:([^\s]*)", RegexOptions.Compiled);
        
        /// <summary>
        /// These variants match one of two fixed label words followed by a colon. Group 1 holds
        /// only the word, so the separator has to be added back when the label is built.
        /// </summary>
        private static readonly Regex tempTelRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}(([\*|\+])([0-9 ]*))", RegexOptions.Compiled);
        private static readonly Regex tempUrlRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}([\w:/\.]+)", RegexOptions.Compiled);

        private static void OnParentContextPropertyChanged( BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                var view = bindable as NotificationItemStack;
                view.ParentContext = newValue;
            }
        }
        
        /// <summary>
        /// A new value clears the earlier labels first, so a recycled cell shows only the new
        /// notification.
        /// </summary>
        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                var view = bindable as NotificationItemStack;
                view.Text = newValue;

                var notificationStack = bindable as NotificationItemStack;
                notificationStack.Children.Clear();
                // The recycled cell is first emptied of the labels it showed before.
                var description = notificationStack.Text.ToString();
                // The cast yields null when the context is not a NotificationPageViewModel.
                var viewModel = notificationStack.ParentContext as NotificationPageViewModel;
                description = CreateLinkLabels(notificationStack, viewModel, description);

                var descriptionLabel = new Label
                {Text = description, VerticalTextAlignment = TextAlignment.Center};
                // Index 0 places the remaining text above the link labels, which were appended
                // first.
                notificationStack.Children.Insert(0, descriptionLabel);
            }
        }

        /// <summary>
        /// Only the first match of each pattern is used. Each pattern searches the text left after
        /// the earlier removals, so a link already taken is not matched twice. Labels are appended
        /// in the order tel, tel variant, url, url variant.
        /// </summary>
        private static string CreateLinkLabels(NotificationItemStack stack, NotificationPageViewModel viewModel,
            string description)
        {
            var telMatch = telRegex.Match(description);
            if (telMatch != null && telMatch.Success)
            {
                // Replace removes every occurrence of the matched text, not only the first one.
                description = description.Replace(telMatch.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, telMatch.Groups[1].Value, telMatch.Groups[2].Value, true);
            }

            var tempTelMatch = tempTelRegex.Match(description);
            if (tempTelMatch != null && tempTelMatch.Success)
            {
                description = description.Replace(tempTelMatch.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, tempTelMatch.Groups[1].Value, tempTelMatch.Groups[2].Value, true, true);
            }

            var urlMatch = urlRegex.Match(description);

            if (urlMatch != null && urlMatch.Success)
            {
                description = description.Replace(urlMatch.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, urlMatch.Groups[1].Value, urlMatch.Groups[2].Value, false);
            }

            var tempUrlMatch = tempUrlRegex.Match(description);

            if (tempUrlMatch != null && tempUrlMatch.Success)
            {
                description = description.Replace(tempUrlMatch.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, tempUrlMatch.Groups[1].Value, tempUrlMatch.Groups[2].Value, false, true);
            }

            // Trimming clears any whitespace left where a link was cut out.
            return description.Trim();
        }

        /// <summary>
        /// Builds one label from spans: the prefix, an optional ": " separator and the link value.
        /// Only the value span is coloured and responds to taps.
        /// </summary>
        private static void AddLinkLabel(NotificationItemStack stack, NotificationPageViewModel viewModel, string description, string value, bool isPhone, bool addSeperator = false)
        {
            var fString = new FormattedString();

            var descriptionSpan = new Span()
            {
                Text = description
            };

            fString.Spans.Add(descriptionSpan);

            if (addSeperator)
                fString.Spans.Add(new Span{Text = ": "});
            
            var valueSpan = new Span()
            {
                Text = value,
                TextColor = Color.FromHex("#19B4EE"),
            };

            // The tapped value is passed as the parameter to the phone or URL command, chosen by
            // isPhone.
            valueSpan.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = isPhone ? viewModel.OpenPhoneCommand : viewModel.OpenUrlCommand,
                CommandParameter = value
            });

            fString.Spans.Add(valueSpan);

            var linkLabel = new Label()
            {
                FormattedText = fString,
                VerticalTextAlignment = TextAlignment.Center
            };

            stack.Children.Add(linkLabel);
        }
    }
}
