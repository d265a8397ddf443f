// Stand-in for Syncfusion's SfSegmentedControl and SfSegmentItem (Syncfusion.Buttons.XForms): a
// row with one tappable label per item of ItemsSource (an SfSegmentItem shows its Text); tapping
// a label makes its index the SelectedIndex.
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SfSegmentItem
    {
        public string Text { get; set; }
    }

    public class SfSegmentedControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), null,
            propertyChanged: (b, o, n) => ((SfSegmentedControl)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfSegmentedControl)b).ShowSelection());

        readonly StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfSegmentedControl()
        {
            Content = row;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnCollectionChanged;
            BuildSegments();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildSegments();

        void BuildSegments()
        {
            row.Children.Clear();
            if (ItemsSource == null)
                return;

            foreach (var item in ItemsSource)
            {
                var segment = new Label { Text = item is SfSegmentItem segmentItem ? segmentItem.Text : item?.ToString() };
                int index = row.Children.Count;
                segment.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => SelectedIndex = index) });
                row.Children.Add(segment);
            }
            ShowSelection();
        }

        /// <summary>
        /// The chosen segment shows only as bold text, whereas Syncfusion's segmented control draws
        /// a selection indicator over it.
        /// </summary>
        void ShowSelection()
        {
            for (int i = 0; i < row.Children.Count; i++)
                ((Label)row.Children[i]).FontAttributes = i == SelectedIndex ? FontAttributes.Bold : FontAttributes.None;
        }
    }
}
