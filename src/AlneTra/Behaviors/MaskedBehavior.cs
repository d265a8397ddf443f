using System.Text;
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    /// <summary>
    /// Formats an entry as it is typed. Each X of the Mask (e.g. "XX XXX XX XX") takes the next
    /// digit typed; the other mask characters are put in between as the digits reach them.
    /// Anything that is not a digit, and digits beyond the last X, are dropped.
    /// </summary>
    public class MaskedBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty MaskProperty =
            BindableProperty.Create(nameof(Mask), typeof(string), typeof(MaskedBehavior), default(string));

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.TextChanged += OnEntryTextChanged;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= OnEntryTextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // A mask without X slots (e.g. a pattern meant for a masked edit) leaves the text as
            // typed.
            if (string.IsNullOrEmpty(Mask) || Mask.IndexOf('X') < 0 || string.IsNullOrEmpty(e.NewTextValue))
                return;

            var formatted = ApplyMask(e.NewTextValue, Mask);
            if (formatted != entry.Text)
                entry.Text = formatted;
        }

        /// <summary>
        /// "0501234567" with "XX XXX XX XX" gives "05 012 34 56"; "0" with "(XXX) XXX XXXX"
        /// gives "(0". A literal is written only when a digit follows it, so deleting a digit
        /// also removes the separator before it.
        /// </summary>
        private static string ApplyMask(string text, string mask)
        {
            var result = new StringBuilder();
            var pending = new StringBuilder();
            var next = 0;

            foreach (var slot in mask)
            {
                if (slot != 'X')
                {
                    pending.Append(slot);
                    continue;
                }

                while (next < text.Length && !char.IsDigit(text[next]))
                    next++;
                if (next == text.Length)
                    break;

                result.Append(pending).Append(text[next++]);
                pending.Clear();
            }

            return result.ToString();
        }
    }
}
