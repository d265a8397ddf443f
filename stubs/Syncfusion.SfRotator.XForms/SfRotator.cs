// Stand-in for Syncfusion's SfRotator (Syncfusion.SfRotator.XForms): shows the item of
// ItemsSource at SelectedIndex through ItemTemplate, and shows the new one when SelectedIndex,
// the items or the template change. The navigation, auto-play and dot settings are kept as set;
// nothing moves by itself.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfRotator.XForms
{
    /// <summary>
    /// Fewer placements than Syncfusion's DotPlacement, which also has one for dots outside the
    /// item; none of these enums changes what this stub shows.
    /// </summary>
    public enum DotPlacement
    {
        Default,
        None
    }

    /// <summary>
    /// Only horizontal is defined here; Syncfusion also offers vertical navigation.
    /// </summary>
    public enum NavigationDirection
    {
        Horizontal
    }

    /// <summary>
    /// Only dots are defined here; Syncfusion also offers a thumbnail strip.
    /// </summary>
    public enum NavigationStripMode
    {
        Dots
    }

    /// <summary>
    /// Only the bottom is defined here; Syncfusion can also place the strip at the top, left or
    /// right.
    /// </summary>
    public enum NavigationStripPosition
    {
        Bottom
    }

    public class SfRotator : ContentView
    {
        static readonly BindableProperty.BindingPropertyChangedDelegate ShowSelected = (b, o, n) => ((SfRotator)b).ShowSelectedItem();

        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfRotator), null,
            propertyChanged: (b, o, n) => ((SfRotator)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfRotator), null, propertyChanged: ShowSelected);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfRotator), 0, BindingMode.TwoWay, propertyChanged: ShowSelected);

        public static readonly BindableProperty DotPlacementProperty =
            BindableProperty.Create(nameof(DotPlacement), typeof(DotPlacement), typeof(SfRotator), DotPlacement.Default);

        public static readonly BindableProperty NavigationDirectionProperty =
            BindableProperty.Create(nameof(NavigationDirection), typeof(NavigationDirection), typeof(SfRotator), NavigationDirection.Horizontal);

        public static readonly BindableProperty NavigationStripModeProperty =
            BindableProperty.Create(nameof(NavigationStripMode), typeof(NavigationStripMode), typeof(SfRotator), NavigationStripMode.Dots);

        public static readonly BindableProperty NavigationStripPositionProperty =
            BindableProperty.Create(nameof(NavigationStripPosition), typeof(NavigationStripPosition), typeof(SfRotator), NavigationStripPosition.Bottom);

        public static readonly BindableProperty NavigationDelayProperty =
            BindableProperty.Create(nameof(NavigationDelay), typeof(int), typeof(SfRotator), 0);

        public static readonly BindableProperty EnableAutoPlayProperty =
            BindableProperty.Create(nameof(EnableAutoPlay), typeof(bool), typeof(SfRotator), false);

        public static readonly BindableProperty EnableLoopingProperty =
            BindableProperty.Create(nameof(EnableLooping), typeof(bool), typeof(SfRotator), false);

        public static readonly BindableProperty EnableSwipingProperty =
            BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfRotator), false);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(SfRotator), false);

        public static readonly BindableProperty AutoPlayDelayProperty =
            BindableProperty.Create(nameof(AutoPlayDelay), typeof(int), typeof(SfRotator), 0);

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

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public DotPlacement DotPlacement
        {
            get => (DotPlacement)GetValue(DotPlacementProperty);
            set => SetValue(DotPlacementProperty, value);
        }

        public NavigationDirection NavigationDirection
        {
            get => (NavigationDirection)GetValue(NavigationDirectionProperty);
            set => SetValue(NavigationDirectionProperty, value);
        }

        public NavigationStripMode NavigationStripMode
        {
            get => (NavigationStripMode)GetValue(NavigationStripModeProperty);
            set => SetValue(NavigationStripModeProperty, value);
        }

        public NavigationStripPosition NavigationStripPosition
        {
            get => (NavigationStripPosition)GetValue(NavigationStripPositionProperty);
            set => SetValue(NavigationStripPositionProperty, value);
        }

        public int NavigationDelay
        {
            get => (int)GetValue(NavigationDelayProperty);
            set => SetValue(NavigationDelayProperty, value);
        }

        public bool EnableAutoPlay
        {
            get => (bool)GetValue(EnableAutoPlayProperty);
            set => SetValue(EnableAutoPlayProperty, value);
        }

        public bool EnableLooping
        {
            get => (bool)GetValue(EnableLoopingProperty);
            set => SetValue(EnableLoopingProperty, value);
        }

        public bool EnableSwiping
        {
            get => (bool)GetValue(EnableSwipingProperty);
            set => SetValue(EnableSwipingProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public int AutoPlayDelay
        {
            get => (int)GetValue(AutoPlayDelayProperty);
            set => SetValue(AutoPlayDelayProperty, value);
        }

        void OnItemsSourceChanged(IEnumerable oldItems, IEnumerable newItems)
        {
            if (oldItems is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnCollectionChanged;
            if (newItems is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnCollectionChanged;
            ShowSelectedItem();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => ShowSelectedItem();

        // As on the platform, which draws the item once the page is on screen, the item view is made
        // on a later pass of the main loop: one made while its page is still being built loses the
        // content a ContentPresenter in it binds to once the page joins the app.
        void ShowSelectedItem() => Device.BeginInvokeOnMainThread(ShowItem);

        void ShowItem()
        {
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex);
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }

            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var view = (View)template.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
