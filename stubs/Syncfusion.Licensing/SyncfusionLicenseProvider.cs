// Stand-in for Syncfusion.Licensing: the licence registration the app makes at startup.
// It takes the key and checks nothing: no key is made here, no key counts as valid, and nothing
// is unlocked by it.

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
