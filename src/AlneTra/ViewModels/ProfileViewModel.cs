namespace AlneTra.ViewModels
{
    using Xamarin.Forms.Internals;

    /// <summary>
    /// The signed-in customer's name and contact line shown at the top of the profile pages.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ProfileViewModel : NebulaBaseViewModel
    {
        private string profileName;

        private string email;

        public string ProfileName
        {
            get => profileName;
            set => SetProperty(ref profileName, value);
        }

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }
    }
}
