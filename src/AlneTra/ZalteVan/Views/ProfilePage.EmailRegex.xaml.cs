/*
 * Holds a shared email-format pattern for the profile page, compiled once per process.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlneTra.ZalteVan.Util;
using AlneTra.ZalteVan.ViewModels;
using FFImageLoading.Svg.Forms;
using Polly;
using FFImageLoading.Transformations;
using AlneTra.ZalteVan.Constants;
using Com.OneSignal;
using AlneTra.ZalteVan.Controls;

namespace AlneTra.ZalteVan.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage {

        private static readonly Regex emailRegex = new Regex(@"^(?!\.)(?!.*\.$)(?!.*?\.\.)[A-Za-z0-9._-]{1,50}@[A-Za-z0-9]+\.[A-Za-z._-]{1,30}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    }
}
