/*
 * Keeps an entry to letters and whitespace without leading spaces. It puts the previous text back
 * whenever a change fails the check. The outcome is published through the read-only bindable
 * IsValid property.
 */
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    public class EntryTextOnlyBehavior : Behavior<Entry>
    {
        const string numberRegex = @"^[\p{L}\s]+$";

        static readonly BindablePropertyKey IsValidPropertyKey =
           BindableProperty.CreateReadOnly("IsValid", typeof(bool), typeof(EntryTextOnlyBehavior), true);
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
            IsValid = string.IsNullOrEmpty(e.NewTextValue) || System.Text.RegularExpressions.Regex.IsMatch(e.NewTextValue, numberRegex, System.Text.RegularExpressions.RegexOptions.IgnoreCase, System.TimeSpan.FromMilliseconds(250));
             // " Ann" matches the pattern but differs from its TrimStart, so it is rejected. Inner
             // or trailing spaces, as in "Ann Lee ", are kept.
             if (IsValid && e.NewTextValue != null && e.NewTextValue.TrimStart() != e.NewTextValue)
            {
                IsValid = false;


            }
            // Writing back the old text raises TextChanged again, which re-checks the restored
            // value.
            if (!IsValid)
            {
                ((Entry)sender).Text = e.OldTextValue;

            }
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= HandleTextChanged;
        }
    }
}
