/*
 * Xamarin.Forms behavior that chains form fields: attached to an Entry, it listens for Completed
 * and hands focus to the NextEntry view.
 */
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    /// <summary>
    /// When the user completes the entry (the keyboard's next/return key), the focus moves to
    /// NextEntry.
    /// </summary>
    public class NextEntryBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty NextEntryProperty =
            BindableProperty.Create(nameof(NextEntry), typeof(View), typeof(NextEntryBehavior), default(View));

        public View NextEntry
        {
            get { return (View)GetValue(NextEntryProperty); }
            set { SetValue(NextEntryProperty, value); }
        }

        protected override void OnAttachedTo(Entry entry)
        {
            entry.Completed += OnEntryCompleted;
            base.OnAttachedTo(entry);
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Completed -= OnEntryCompleted;
            base.OnDetachingFrom(entry);
        }

        private void OnEntryCompleted(object sender, System.EventArgs e)
        {
            // With no NextEntry set, completing does nothing. NextEntry can be any View, so a
            // form's last field can point at a button or be left empty.
            NextEntry?.Focus();
        }
    }
}
