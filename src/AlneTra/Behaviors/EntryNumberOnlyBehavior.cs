/*
 * Keeps an entry to digits only. On every text change, it checks the new text and, if that fails,
 * puts the previous text back. It publishes the result through the read-only bindable IsValid
 * property.
 */
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    public class EntryNumberOnlyBehavior : Behavior<Entry>
    {
        const string numberRegex = @"^[\d]+$";

        /// <summary>
        /// IsValid starts false until the first text change.
        /// </summary>
        static readonly BindablePropertyKey IsValidPropertyKey =
           BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EntryTextOnlyBehavior), false);

        public static readonly BindableProperty IsValidProperty = IsValidPropertyKey.BindableProperty;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            private set { SetValue(IsValidPropertyKey, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += HandleTextChanged;
        }

        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            // Null or empty text counts as valid, so the field can be cleared. For example, typing
            // "12a" fails ^[\d]+$ and the text reverts to "12". If matching runs past 250 ms, it
            // throws RegexMatchTimeoutException.
            IsValid = string.IsNullOrEmpty(e.NewTextValue) || System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, numberRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase, System.TimeSpan.FromMilliseconds(250));
            ((Entry)sender).Text = IsValid ? e.NewTextValue : e.OldTextValue;

        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= HandleTextChanged;
        }
    }
}
