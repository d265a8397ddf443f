using Xamarin.Forms;

namespace XFThemes
{
    /// <summary>
    /// Loads the colours and styles of an app flavour into the application resources.
    /// </summary>
    public static class ThemeManager
    {
        public enum Themes
        {
            ZalteVan,
            Carousel
        }

        /// <summary>
        /// The theme dictionary merged by the last LoadTheme call; it is replaced on the next one.
        /// </summary>
        static ResourceDictionary loadedTheme;

        /// <summary>
        /// Merges the theme's dictionary into Application.Current.Resources, after the ones already
        /// there, so its keys win, and tells the native side which theme is in use.
        /// </summary>
        public static void LoadTheme(Themes theme)
        {
            var mergedDictionaries = Application.Current.Resources.MergedDictionaries;

            if (loadedTheme != null)
                mergedDictionaries.Remove(loadedTheme);

            switch (theme)
            {
                case Themes.ZalteVan:
                    loadedTheme = new AlneTra.ZalteVan.Themes.ZalteVanTheme();
                    break;
                case Themes.Carousel:
                    loadedTheme = new ThemeResources.CarouselTheme();
                    break;
            }

            mergedDictionaries.Add(loadedTheme);

            AlneTra.NApp.Device.NativeServices?.OnThemeChanged(theme);
        }
    }
}
