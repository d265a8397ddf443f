/*
 * Adds to RegisterPage one shared, compiled pattern for checking that text has the shape of an
 * email address.
 */
using Syncfusion.XForms.MaskedEdit;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Sharpnado.Tabs;
using System.Net.Http;
using Xamarin.Essentials;
using Newtonsoft.Json;
using AlneTra.Logic;
using AlneTra.Logic.HttpClientHelper;
using Syncfusion.XForms.TextInputLayout;

namespace AlneTra.Carousel.Views
{
    public partial class RegisterPage : ContentPage
    {
        static Regex emailRegex = new Regex(
            @"^(?!\.)(?!.*\.$)(?!.*?\.\.)[A-Za-z0-9._-]{1,50}@[A-Za-z0-9]+\.[A-Za-z._-]{1,30}$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
