/*
 * Keeps an SfListView's HeightRequest equal to the summed measured height of its items. Attaching
 * stores the list and starts observing. A change of ItemsSource moves the collection subscription
 * to the new source, and changes to the width or the collection run the measurement again.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace AlneTra.Behaviors
{
    /// <summary>
    /// Lets a list placed inside a ScrollView take the full height of its items, so the page
    /// scrolls instead of the list. The height is measured from the item template, once per
    /// item, whenever the items or the list's width change.
    /// </summary>
    public class SfListViewExtendHeightBehavior : Behavior<SfListView>
    {
        /// <summary>
        /// Set only between attach and detach, so one instance serves a single list at a time.
        /// </summary>
        private SfListView listView;
        private INotifyCollectionChanged observedItems;

        protected override void OnAttachedTo(SfListView bindable)
        {
            listView = bindable;
            listView.PropertyChanged += OnListViewPropertyChanged;
            ObserveItems();
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(SfListView bindable)
        {
            listView.PropertyChanged -= OnListViewPropertyChanged;
            if (observedItems != null)
                observedItems.CollectionChanged -= OnItemsChanged;
            observedItems = null;
            listView = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListViewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SfListView.ItemsSource))
                ObserveItems();
            else if (e.PropertyName == nameof(VisualElement.Width))
                ExtendHeight();
        }

        private void ObserveItems()
        {
            // The old collection is unsubscribed first, so a replaced ItemsSource no longer
            // triggers measurement.
            if (observedItems != null)
                observedItems.CollectionChanged -= OnItemsChanged;

            // A source that raises no change notifications is measured now, and again only when
            // the width or the source changes.
            observedItems = listView.ItemsSource as INotifyCollectionChanged;
            if (observedItems != null)
                observedItems.CollectionChanged += OnItemsChanged;

            ExtendHeight();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ExtendHeight();
        }

        private void ExtendHeight()
        {
            // Skipped until the list has a positive width, because the items are measured against
            // that width.
            if (listView?.ItemTemplate == null || !(listView.ItemsSource is IEnumerable items) || listView.Width <= 0)
                return;

            var height = 0d;
            foreach (var item in items)
            {
                // A DataTemplateSelector is asked for each item, so items with different templates
                // are measured with their own template.
                var content = listView.ItemTemplate is DataTemplateSelector selector
                    ? selector.SelectTemplate(item, listView).CreateContent()
                    : listView.ItemTemplate.CreateContent();
                var view = content is ViewCell cell ? cell.View : content as View;
                if (view == null)
                    continue;

                view.BindingContext = item;
                // Height is unconstrained, so each item reports its full height. For example,
                // items measuring 60, 60 and 80 give a HeightRequest of 200.
                height += view.Measure(listView.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
            }

            listView.HeightRequest = height;
        }
    }
}
