/*
 * Entry subclass adding a bindable-friendly focus flag and a validation pattern that
 * StringToBooleanConverter reads from the entry.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Controls
{
    [Preserve(AllMembers = true)]
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }

        public bool HasFocus
        {
            get => IsFocused;
            // Only true acts, by requesting focus; false leaves focus as it is.
            set
            {
                if (value)
                    Focus();
            }
        }

        [SuppressMessage("ReSharper", "UnusedAutoPropertyAccessor.Global")]
        public string ValidationRegex { get; set; }
    }
}
