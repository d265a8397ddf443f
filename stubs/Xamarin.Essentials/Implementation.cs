// Stands in for the Xamarin.Essentials.Implementation namespace, which the app imports but takes
// nothing from.
namespace Xamarin.Essentials.Implementation
{
    static class Placeholder
    {
    }
}
