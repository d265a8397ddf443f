/*
 * Keeps the app's chosen culture: SetCulture applies it to the current thread and saves its name
 * in NApp.Language, while GetCulture returns that saved culture or else one built from the Android
 * default locale.
 */
using System;
using System.Globalization;
using System.Threading;
using AlneTra.Dependency;
using Xamarin.Essentials;

namespace AlneTra.Droid.Dependency
{
    public class Locale : ILocale
    {
        public void SetCulture(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
            NApp.Language = ci.Name;
        }

        public CultureInfo GetCulture()
        {
            var lang = NApp.Language;
            if (!string.IsNullOrWhiteSpace(lang))
                return new CultureInfo(lang);
            var androidLocale = Java.Util.Locale.Default;
            // Java locale strings join parts with an underscore, for example en_US, while .NET
            // culture names expect en-US.
            var netLanguage = androidLocale.ToString().Replace("_", "-");
            try
            {
                return new CultureInfo(netLanguage);
            }
            catch (CultureNotFoundException)
            {
                return new CultureInfo("en");
            }
        }
    }
}
