// Stand-in for Syncfusion's combo box namespace (Syncfusion.XForms.ComboBox), which the app
// imports but uses nothing from; one internal type keeps the namespace in existence.
namespace Syncfusion.XForms.ComboBox
{
    internal static class NamespacePlaceholder
    {
    }
}
