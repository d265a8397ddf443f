/*
 * Waits three seconds, then swaps the running application's main page for a new ZalteVanRootPage.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class LoadingViewModel
    {
        public async Task Init()
        {
            await Task.Delay(3000);

            // With no current application the delay ends without any page change.
            if (Application.Current != null)
            {
                Application.Current.MainPage = new ZalteVanRootPage();
            }
        }
    }
}
