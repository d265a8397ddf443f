/*
 * Turns a notification's text into a vertical list of labels. The plain text goes on top, and up
 * to four tappable phone or URL links sit beneath it. When Text changes, the stack is cleared and
 * the text is scanned with four regular expressions in a fixed order: prefixed phone, labelled
 * phone, prefixed URL, labelled URL. The first match of each pattern is cut from the text and
 * becomes its own label, whose coloured span runs a command from the view model held in
 * ParentContext. Whatever text remains, trimmed, is shown in a label inserted first.
 */
using System;
using System.Text.RegularExpressions;
using AlneTra.Carousel.ViewModels;
using AlneTra.Resources;
using Xamarin.Forms;

namespace AlneTra.Carousel.Controls
{
    public class NotificationItemStack : StackLayout
    {
        public object ParentContext
        {
            get { return GetValue(ParentContextProperty); }
            set { SetValue(ParentContextProperty, value); }
        }
        public object Text
        {
            get { return GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Expected to hold a NotificationPageViewModel; any other value makes the view-model cast
        /// in OnTextChanged yield null.
        /// </summary>
        public static readonly BindableProperty ParentContextProperty =
                BindableProperty.Create(nameof(ParentContext), typeof(object), typeof(NotificationItemStack), default(object), BindingMode.OneWay, null, OnParentContextPropertyChanged);

        public static readonly BindableProperty TextProperty =
                BindableProperty.Create(nameof(Text), typeof(object), typeof(NotificationItemStack), default(object), BindingMode.OneWay, null, OnTextChanged);

        /// <summary>
        /// Group 1 is the line's text up to the last colon and its spaces before the prefix, and
        /// group 2 is the value. For example, "Call: tel:*123" gives "Call: " and "*123".
        /// </summary>
        private static Regex telRegex = new Regex(@"(.*:\s*)tel:([\*0-9]*)", RegexOptions.Compiled);
        private static Regex urlRegex = new Regex(@"(.*:\s*)url:([^\s]*)", RegexOptions.Compiled);
        /// <summary>
        /// Group 1 here is only one of the two fixed label words, without the colon, so
        /// AddLinkLabel is told to add a ": " separator.
        /// </summary>
        private static Regex tempTelRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}(([\*|\+])([0-9 ]*))", RegexOptions.Compiled);
        private static Regex tempUrlRegex = new Regex(@"(Əlaqə|Ətraflı)\s{0,3}:\s{0,3}([\w:/\.]+)", RegexOptions.Compiled);

        private static void OnParentContextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Null values are ignored, so a cleared binding keeps the previous content.
            if (newValue != oldValue && newValue != null)
            {
                (bindable as NotificationItemStack).ParentContext = newValue;
            }
        }

        private static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue != oldValue && newValue != null)
            {
                (bindable as NotificationItemStack).Text = newValue;
                NotificationItemStack stack = bindable as NotificationItemStack;
                // Clearing first stops repeated Text changes from piling up labels.
                stack.Children.Clear();
                string notificationText = stack.Text.ToString();
                NotificationPageViewModel viewModel = stack.ParentContext as NotificationPageViewModel;

                // ParentContext must already be set when a link is found, because AddLinkLabel
                // reads its commands.
                notificationText = NotificationItemStack.CreateLinkLabels(stack, viewModel, notificationText);

                Label label = new Label
                {
                    Text = notificationText,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Index 0 puts the leftover text above the link labels that CreateLinkLabels
                // appended.
                stack.Children.Insert(0, label);
            }
        }

        private static string CreateLinkLabels(NotificationItemStack stack, NotificationPageViewModel viewModel, string description)
        {
            var telResult = telRegex.Match(description);
            if (telResult != null && telResult.Success)
            {
                // Replace drops every copy of the matched text, but only the first match becomes a
                // link.
                description = description.Replace(telResult.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, telResult.Groups[1].Value, telResult.Groups[2].Value, true);
            }

            // Each pattern runs on the text the earlier ones have already reduced, so a removed
            // phone match cannot be found twice.
            var tempTelResult = tempTelRegex.Match(description);
            if (tempTelResult != null && tempTelResult.Success)
            {
                description = description.Replace(tempTelResult.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, tempTelResult.Groups[1].Value, tempTelResult.Groups[2].Value, true, true);
            }

            var urlResult = urlRegex.Match(description);
            if (urlResult != null && urlResult.Success)
            {
                description = description.Replace(urlResult.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, urlResult.Groups[1].Value, urlResult.Groups[2].Value, false);
            }

            var tempUrlResult = tempUrlRegex.Match(description);
            if (tempUrlResult != null && tempUrlResult.Success)
            {
                description = description.Replace(tempUrlResult.Groups[0].Value, "");
                AddLinkLabel(stack, viewModel, tempUrlResult.Groups[1].Value, tempUrlResult.Groups[2].Value, false, true);
            }

            return description.Trim();
        }

        private static void AddLinkLabel(NotificationItemStack stack, NotificationPageViewModel viewModel, string description, string value, bool isPhone, bool addSeperator = false)
        {
            var formattedString = new FormattedString();
            formattedString.Spans.Add(new Span { Text = description });

            // For the two labelled patterns, the caption in group 1 holds no colon.
            if (addSeperator)
            {
                formattedString.Spans.Add(new Span
                {
                    Text = ": "
                });
            }

            var s = new Span { Text = value, TextColor = Color.FromHex("#19B4EE") };
            // A tap runs the phone or URL command with the raw captured value, such as "*123", as
            // its parameter.
            s.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = isPhone ? viewModel.OpenPhoneCommand : viewModel.OpenUrlCommand,
                CommandParameter = value
            });
            formattedString.Spans.Add(s);

            Label label = new Label
            {
                FormattedText = formattedString,
                VerticalTextAlignment = TextAlignment.Center
            };

            stack.Children.Add(label);
        }
    }
}
