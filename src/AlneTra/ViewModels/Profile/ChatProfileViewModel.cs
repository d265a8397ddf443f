using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ViewModels.Profile
{
    /// <summary>
    /// View model of the pages opened modally from the profile tab (profile, terms, privacy).
    /// Their back button closes the modal page.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ChatProfileViewModel : NebulaBaseViewModel
    {
        public override Command BackButtonCommand { get; set; } = new Command<object>(async obj => await Shell.Current.Navigation.PopModalAsync());
    }
}
