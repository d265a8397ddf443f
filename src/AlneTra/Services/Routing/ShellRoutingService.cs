/*
 * Forwards app navigation requests to Shell.Current, so every call relies on the running app's
 * main page being a Shell.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace AlneTra.Services.Routing
{
    public class ShellRoutingService : IRoutingService
    {
        public ShellRoutingService()
        {
        }

        public Task NavigateTo(string route)
        {
            return Shell.Current.GoToAsync(route);
        }

        /// <summary>
        /// Pops the regular navigation stack; pages shown modally must be closed with GoBackModal
        /// instead.
        /// </summary>
        public Task GoBack()
        {
            return Shell.Current.Navigation.PopAsync();
        }

        public Task GoBackModal()
        {
            return Shell.Current.Navigation.PopModalAsync();
        }
    }
}
