// Stand-in for Syncfusion's DataSource (Syncfusion.DataSource): the filter an SfListView applies
// to its items; RefreshFilter makes the list show again only the items that pass Filter.
using System;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        public Predicate<object> Filter { get; set; }

        internal event EventHandler FilterRefreshed;

        public void RefreshFilter() => FilterRefreshed?.Invoke(this, EventArgs.Empty);
    }
}

namespace Syncfusion.DataSource.Extensions
{
    // The app imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder
    {
    }
}
