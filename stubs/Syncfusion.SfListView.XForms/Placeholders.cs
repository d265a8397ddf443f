// Stand-in for namespaces of Syncfusion's list view (Syncfusion.SfListView.XForms) that the app
// imports but uses nothing from; one internal type keeps each namespace in existence.
namespace Syncfusion.ListView.XForms.Helper
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Syncfusion.SfListView.XForms
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Syncfusion.XForms.ListView
{
    internal static class NamespacePlaceholder
    {
    }
}
