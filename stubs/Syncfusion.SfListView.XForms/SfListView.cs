// Stand-in for Syncfusion's SfListView (Syncfusion.SfListView.XForms): a grid (the app's XAML sets
// Grid.RowSpacing and Grid.ColumnSpacing on it) that makes one view per item of ItemsSource from
// ItemTemplate (a View or a ViewCell), laid out in LayoutManager's columns, and rebuilt when the
// items, the template or DataSource's filter change. Tapping an item's view runs TapCommand with
// an ItemTappedEventArgs for that item. It shows every item at once and never scrolls, so
// ScrollStateChanged is not raised.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum AutoFitMode
    {
        DynamicHeight,
        Height
    }

    public enum SelectionMode
    {
        None,
        Multiple
    }

    public enum TouchGesture
    {
        Tap
    }

    public enum StickyFooterPosition
    {
        Fill
    }

    public abstract class LayoutBase : BindableObject
    {
    }

    public class LinearLayout : LayoutBase
    {
    }

    public class GridLayout : LayoutBase
    {
        public int SpanCount { get; set; } = 1;
    }

    /// <summary>
    /// This carries only ItemData, whereas the library's tap arguments also tell more about the
    /// tapped item, such as where it was tapped.
    /// </summary>
    public class ItemTappedEventArgs : EventArgs
    {
        internal ItemTappedEventArgs(object itemData)
        {
            ItemData = itemData;
        }

        public object ItemData { get; }
    }

    public class ScrollStateChangedEventArgs : EventArgs
    {
    }

    public class SfListView : Grid
    {
        static readonly BindableProperty.BindingPropertyChangedDelegate Rebuild = (b, o, n) => ((SfListView)b).RefreshView();

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null,
            propertyChanged: (b, o, n) => ((SfListView)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: Rebuild);

        public static readonly BindableProperty LayoutManagerProperty =
            BindableProperty.Create(nameof(LayoutManager), typeof(LayoutBase), typeof(SfListView), null, propertyChanged: Rebuild);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(Thickness), typeof(SfListView), default(Thickness), propertyChanged: Rebuild);

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView), null);

        /// <summary>
        /// AutoFitMode, the selection and focus settings, HeaderSize and the scroll-bar, scrolling,
        /// sticky and swiping flags are only stored and nothing here reads them. So item views keep
        /// their own size and are never selected, focused or swiped, as they would be in the
        /// library.
        /// </summary>
        public static readonly BindableProperty AutoFitModeProperty =
            BindableProperty.Create(nameof(AutoFitMode), typeof(AutoFitMode), typeof(SfListView), AutoFitMode.DynamicHeight);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.None);

        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(TouchGesture), typeof(SfListView), TouchGesture.Tap);

        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty FocusBorderColorProperty =
            BindableProperty.Create(nameof(FocusBorderColor), typeof(Color), typeof(SfListView), Color.Default);

        public static readonly BindableProperty FocusBorderThicknessProperty =
            BindableProperty.Create(nameof(FocusBorderThickness), typeof(Thickness), typeof(SfListView), default(Thickness));

        public static readonly BindableProperty HeaderSizeProperty =
            BindableProperty.Create(nameof(HeaderSize), typeof(double), typeof(SfListView), 0d);

        public static readonly BindableProperty IsScrollBarVisibleProperty =
            BindableProperty.Create(nameof(IsScrollBarVisible), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsScrollingEnabledProperty =
            BindableProperty.Create(nameof(IsScrollingEnabled), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty IsStickyHeaderProperty =
            BindableProperty.Create(nameof(IsStickyHeader), typeof(bool), typeof(SfListView), false);

        public static readonly BindableProperty StickyFooterPositionProperty =
            BindableProperty.Create(nameof(StickyFooterPosition), typeof(StickyFooterPosition), typeof(SfListView), StickyFooterPosition.Fill);

        public static readonly BindableProperty AllowSwipingProperty =
            BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false);

        public SfListView()
        {
            DataSource = new global::Syncfusion.DataSource.DataSource();
            DataSource.FilterRefreshed += (sender, e) => RefreshView();
            RowSpacing = 0;
            ColumnSpacing = 0;
        }

#pragma warning disable CS0067
        public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
#pragma warning restore CS0067

        public global::Syncfusion.DataSource.DataSource DataSource { get; }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public LayoutBase LayoutManager
        {
            get => (LayoutBase)GetValue(LayoutManagerProperty);
            set => SetValue(LayoutManagerProperty, value);
        }

        public Thickness ItemSpacing
        {
            get => (Thickness)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        public AutoFitMode AutoFitMode
        {
            get => (AutoFitMode)GetValue(AutoFitModeProperty);
            set => SetValue(AutoFitModeProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public TouchGesture SelectionGesture
        {
            get => (TouchGesture)GetValue(SelectionGestureProperty);
            set => SetValue(SelectionGestureProperty, value);
        }

        public Color SelectionBackgroundColor
        {
            get => (Color)GetValue(SelectionBackgroundColorProperty);
            set => SetValue(SelectionBackgroundColorProperty, value);
        }

        public Color FocusBorderColor
        {
            get => (Color)GetValue(FocusBorderColorProperty);
            set => SetValue(FocusBorderColorProperty, value);
        }

        public Thickness FocusBorderThickness
        {
            get => (Thickness)GetValue(FocusBorderThicknessProperty);
            set => SetValue(FocusBorderThicknessProperty, value);
        }

        public double HeaderSize
        {
            get => (double)GetValue(HeaderSizeProperty);
            set => SetValue(HeaderSizeProperty, value);
        }

        public bool IsScrollBarVisible
        {
            get => (bool)GetValue(IsScrollBarVisibleProperty);
            set => SetValue(IsScrollBarVisibleProperty, value);
        }

        public bool IsScrollingEnabled
        {
            get => (bool)GetValue(IsScrollingEnabledProperty);
            set => SetValue(IsScrollingEnabledProperty, value);
        }

        public bool IsStickyHeader
        {
            get => (bool)GetValue(IsStickyHeaderProperty);
            set => SetValue(IsStickyHeaderProperty, value);
        }

        public StickyFooterPosition StickyFooterPosition
        {
            get => (StickyFooterPosition)GetValue(StickyFooterPositionProperty);
            set => SetValue(StickyFooterPositionProperty, value);
        }

        public bool AllowSwiping
        {
            get => (bool)GetValue(AllowSwipingProperty);
            set => SetValue(AllowSwipingProperty, value);
        }

        /// <summary>Makes the item views again from the items that pass DataSource.Filter.</summary>
        public void RefreshView()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            int span = Math.Max(1, (LayoutManager as GridLayout)?.SpanCount ?? 1);
            int index = 0;
            foreach (var item in ItemsSource)
            {
                if (DataSource.Filter != null && !DataSource.Filter(item))
                    continue;

                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var itemView = new ContentView
                {
                    BindingContext = item,
                    Padding = ItemSpacing,
                    Content = content as View ?? ((ViewCell)content).View
                };
                itemView.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnItemTapped(item)) });
                Children.Add(itemView, index % span, index / span);
                index++;
            }
        }

        void OnItemTapped(object item)
        {
            var args = new ItemTappedEventArgs(item);
            if (TapCommand != null && TapCommand.CanExecute(args))
                TapCommand.Execute(args);
        }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnCollectionChanged;
            RefreshView();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshView();
    }
}
