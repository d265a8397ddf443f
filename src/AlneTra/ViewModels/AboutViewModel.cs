/*
 * Supplies the About page's title and a command that opens a fixed web address in the system
 * browser.
 */
namespace AlneTra.ViewModels
{
    using System.Windows.Input;

    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class AboutViewModel : NebulaBaseViewModel
    {
        public AboutViewModel()
        {
            this.Title = "About";
            this.OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://xamarin.com"));
        }

        public ICommand OpenWebCommand { get; }
    }
}
