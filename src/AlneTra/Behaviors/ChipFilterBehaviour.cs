/*
 * Each time the chip group's selection changes, it assigns FilterContacts as the list's filter,
 * reapplies it and redraws the list. When attached to a page, it looks up the list view named
 * "listView" and the chip group named "chipGroup".
 */
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Behaviors
{
    public class ChipFilterBehaviour : Behavior<ContentPage>
    {
        private SfListView ListView;
        private SfChipGroup SearchBar;

        protected override void OnAttachedTo(ContentPage bindable)
        {
            ListView = bindable.FindByName<SfListView>("listView");
            SearchBar = bindable.FindByName<SfChipGroup>("chipGroup");
            // FindByName returns null when no element has that name, so a page without "chipGroup"
            // throws here.
            SearchBar.SelectionChanged += SearchBar_SelectionChanged;
            base.OnAttachedTo(bindable);
        }

        void SearchBar_SelectionChanged(object sender, Syncfusion.Buttons.XForms.SfChip.SelectionChangedEventArgs e)
        {

            // The data source can be null before items are bound; then the view is only redrawn.
            if (ListView.DataSource != null)
            {
                ListView.DataSource.Filter = FilterContacts;
                ListView.DataSource.RefreshFilter();
            }

            ListView.RefreshView();
        }

        private bool FilterContacts(object obj)
        {
            if (SearchBar != null)
            {
                var selectedItem = SearchBar.SelectedItem;
            }

            return true;
        }
    }
}
