/*
 * Per-platform native services: theme-change notice, provider name, device identifiers and app
 * minimizing.
 */
namespace XFThemes.Dependencies
{
    /// <summary>
    /// AllMembers stops the Xamarin linker from stripping these members.
    /// </summary>
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public interface INativeServices
    {
        void OnThemeChanged(ThemeManager.Themes theme);

        string GetServiceProvider();

        string GetImei();

        string GetMac();

        void MinimizeApp();
    }
}
