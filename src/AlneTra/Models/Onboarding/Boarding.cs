using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Models.Onboarding
{
    /// <summary>
    /// One slide of the onboarding walkthrough; RotatorItem is the view shown for it and binds to
    /// this slide.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Boarding
    {
        public string ImagePath { get; set; }

        public string Header { get; set; }

        public string Content { get; set; }

        public View RotatorItem { get; set; }
    }
}
