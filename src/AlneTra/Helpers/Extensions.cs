using System.Linq;
using System.Reflection;
using AlneTra;

/// <summary>
/// App-wide extension methods. Declared in the global namespace so every page and service can
/// call them without a using.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Selects on a page's tab bar the tab of GlobalResources.Current.TabIndex. The change comes
    /// from code, so the tab-changed handler is told to skip it instead of navigating again.
    /// </summary>
    public static void Prepare(this Sharpnado.Tabs.TabHostView tabHost)
    {
        if (tabHost == null)
            return;

        var index = GlobalResources.Current.TabIndex;
        if (tabHost.SelectedIndex == index)
            return;

        GlobalResources.Current.IgnoreTabChangedEvent = true;
        tabHost.SelectedIndex = index;
    }

    /// <summary>
    /// Trims every readable and writable string property of the object, e.g. "  Name " becomes
    /// "Name". Null values stay null.
    /// </summary>
    public static void TrimStringProperties(this object obj)
    {
        if (obj == null)
            return;

        var properties = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.PropertyType == typeof(string) && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0);

        foreach (var property in properties)
        {
            var value = (string)property.GetValue(obj);
            if (value != null)
                property.SetValue(obj, value.Trim());
        }
    }
}
