/*
 * Holds the page's shared, compiled pattern for checking whether an entered string is an email
 * address.
 */
using Newtonsoft.Json.Linq;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.ViewModels;
using Acr.UserDialogs;
using Sharpnado.Tabs;
using Syncfusion.XForms.Pickers;
using Syncfusion.XForms.TextInputLayout;
using System.Text.RegularExpressions;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    public partial class RegisterPage : ContentPage
    {
        private static Regex emailRegex = new Regex(
             "^(?!\\.)(?!.*\\.$)(?!.*?\\.\\.)[A-Za-z0-9._-]{1,50}@[A-Za-z0-9]+\\.[A-Za-z._-]{1,30}$",
             RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
