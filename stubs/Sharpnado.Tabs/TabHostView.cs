// Stands in for the Sharpnado.Tabs package: a tab bar made of real Xamarin.Forms views. Each tab
// item is a visible child with a tap gesture that selects it, as no renderer draws the bar.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Tabs")]

namespace Sharpnado.Tabs
{
    public enum TabType
    {
        Fixed
    }

    /// <summary>
    /// Shows its Tabs side by side. SelectedIndex starts at -1 (no tab selected).
    /// SelectedTabIndexChanged is raised when SelectedIndex changes, from code or by a tap, and
    /// when the tab that is already selected is tapped again.
    /// </summary>
    // Shades.Shadows: inside Sharpnado.*, a bare Shadows names the namespace Sharpnado.Shadows.
    public class TabHostView : Shades.Shadows
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(TabHostView), -1, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((TabHostView)bindable).RaiseSelectedTabIndexChanged((int)newValue));

        private readonly StackLayout strip = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

        public TabHostView()
        {
            Tabs.CollectionChanged += OnTabsChanged;
            Content = strip;
        }

        public event EventHandler<SelectedPositionChangedEventArgs> SelectedTabIndexChanged;

        public ObservableCollection<TabItem> Tabs { get; } = new ObservableCollection<TabItem>();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public TabType TabType { get; set; }

        public bool IsSegmented { get; set; }

        public bool SegmentedHasSeparator { get; set; }

        public Color SegmentedOutlineColor { get; set; }

        /// <summary>A tap on a tab: taps on a disabled host or item, or on an item that is not selectable, do nothing.</summary>
        internal void OnTabTapped(TabItem item)
        {
            int index = Tabs.IndexOf(item);
            if (index < 0 || !IsEnabled || !item.IsEnabled || !item.IsSelectable)
                return;

            if (index == SelectedIndex)
                RaiseSelectedTabIndexChanged(index);
            else
                SelectedIndex = index;
        }

        private void RaiseSelectedTabIndexChanged(int index)
        {
            SelectedTabIndexChanged?.Invoke(this, new SelectedPositionChangedEventArgs(index));
        }

        private void OnTabsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            strip.Children.Clear();
            foreach (var tab in Tabs)
                strip.Children.Add(tab);
        }
    }

    /// <summary>A tab of a TabHostView; tapping it asks the host to select it.</summary>
    public abstract class TabItem : ContentView
    {
        protected TabItem()
        {
            // The item sits in the host's strip, so the host is the parent of its parent.
            GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => (Parent?.Parent as TabHostView)?.OnTabTapped(this))
            });
        }

        public bool IsSelectable { get; set; } = true;
    }

    /// <summary>A tab that shows its Label as text.</summary>
    public class TabTextItem : TabItem
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            nameof(Label), typeof(string), typeof(TabTextItem), null);

        public static readonly BindableProperty LabelSizeProperty = BindableProperty.Create(
            nameof(LabelSize), typeof(double), typeof(TabTextItem), 14d);

        public static readonly BindableProperty SelectedTabColorProperty = BindableProperty.Create(
            nameof(SelectedTabColor), typeof(Color), typeof(TabTextItem), Color.Default);

        public static readonly BindableProperty UnselectedLabelColorProperty = BindableProperty.Create(
            nameof(UnselectedLabelColor), typeof(Color), typeof(TabTextItem), Color.Default);

        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(
            nameof(FontFamily), typeof(string), typeof(TabTextItem), null);

        internal readonly Xamarin.Forms.Label TextView = new Xamarin.Forms.Label();

        public TabTextItem()
        {
            TextView.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(nameof(Label), source: this));
            Content = TextView;
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        public double LabelSize
        {
            get => (double)GetValue(LabelSizeProperty);
            set => SetValue(LabelSizeProperty, value);
        }

        public Color SelectedTabColor
        {
            get => (Color)GetValue(SelectedTabColorProperty);
            set => SetValue(SelectedTabColorProperty, value);
        }

        public Color UnselectedLabelColor
        {
            get => (Color)GetValue(UnselectedLabelColorProperty);
            set => SetValue(UnselectedLabelColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }
    }

    /// <summary>A bottom-bar tab: an icon and a label that IsTextVisible can hide.</summary>
    public class BottomTabItem : TabTextItem
    {
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(
            nameof(IconImageSource), typeof(ImageSource), typeof(BottomTabItem), null);

        public static readonly BindableProperty IconSizeProperty = BindableProperty.Create(
            nameof(IconSize), typeof(double), typeof(BottomTabItem), 24d);

        public static readonly BindableProperty IsTextVisibleProperty = BindableProperty.Create(
            nameof(IsTextVisible), typeof(bool), typeof(BottomTabItem), true);

        public static readonly BindableProperty UnselectedIconColorProperty = BindableProperty.Create(
            nameof(UnselectedIconColor), typeof(Color), typeof(BottomTabItem), Color.Default);

        public BottomTabItem()
        {
            TextView.SetBinding(IsVisibleProperty, new Binding(nameof(IsTextVisible), source: this));
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public double IconSize
        {
            get => (double)GetValue(IconSizeProperty);
            set => SetValue(IconSizeProperty, value);
        }

        public bool IsTextVisible
        {
            get => (bool)GetValue(IsTextVisibleProperty);
            set => SetValue(IsTextVisibleProperty, value);
        }

        public Color UnselectedIconColor
        {
            get => (Color)GetValue(UnselectedIconColorProperty);
            set => SetValue(UnselectedIconColorProperty, value);
        }
    }

    /// <summary>A segment of a segmented TabHostView.</summary>
    public class SegmentedTabItem : TabTextItem
    {
        public static readonly BindableProperty SelectedLabelColorProperty = BindableProperty.Create(
            nameof(SelectedLabelColor), typeof(Color), typeof(SegmentedTabItem), Color.Default);

        public Color SelectedLabelColor
        {
            get => (Color)GetValue(SelectedLabelColorProperty);
            set => SetValue(SelectedLabelColorProperty, value);
        }
    }

    public static class Initializer
    {
        /// <summary>Called once at start-up; with no renderer to register there is nothing to set up.</summary>
        public static void Initialize(bool loggerEnable)
        {
        }
    }
}
