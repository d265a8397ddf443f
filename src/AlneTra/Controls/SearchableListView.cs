using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Controls
{
    /// <summary>
    /// List that filters its items by SearchText. Each subclass decides in FilterContacts which
    /// items match; an empty search text shows every item.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SearchableListView : SfListView
    {
        public static readonly BindableProperty SearchTextProperty =
            BindableProperty.Create(nameof(SearchText), typeof(string), typeof(SearchableListView), null, BindingMode.TwoWay, propertyChanged: OnSearchTextChanged);

        public string SearchText
        {
            get => (string)GetValue(SearchTextProperty);
            set => SetValue(SearchTextProperty, value);
        }

        /// <summary>
        /// True when there is a search text and an item to check it against; subclasses then
        /// compare the item's own fields.
        /// </summary>
        public virtual bool FilterContacts(object obj)
        {
            return obj != null && !string.IsNullOrEmpty(SearchText);
        }

        private static void OnSearchTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SearchableListView)bindable;
            if (listView.DataSource == null)
                return;

            listView.DataSource.Filter = string.IsNullOrEmpty(listView.SearchText) ? null : (System.Predicate<object>)listView.FilterContacts;
            listView.DataSource.RefreshFilter();
        }
    }
}
