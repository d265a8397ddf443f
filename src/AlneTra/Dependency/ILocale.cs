using System.Globalization;

namespace AlneTra.Dependency
{
    /// <summary>
    /// Platform service that reads and sets the culture the app runs in.
    /// </summary>
    public interface ILocale
    {
        CultureInfo GetCulture();

        void SetCulture(CultureInfo ci);
    }
}
