/*
 * Holds the shell's logged-in flag for binding.
 */
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        public bool IsLoggedIn { get; set; }
    }
}
