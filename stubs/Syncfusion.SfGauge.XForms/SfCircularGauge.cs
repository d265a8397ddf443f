// Stand-in for Syncfusion's SfCircularGauge (Syncfusion.SfGauge.XForms): keeps its scales, their
// pointers and its headers as bindable objects that share the gauge's BindingContext, and shows
// each header's Text as a label. The dial itself is not drawn.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public enum RangeCap
    {
        End
    }

    public class Header : BindableObject
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(Header), null);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// TextSize, FontFamily, ForegroundColor and Position are only stored here, and the
        /// header's label shows just Text, whereas the library draws the header with them.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double TextSize { get; set; }

        public string FontFamily { get; set; }

        public Color ForegroundColor { get; set; }

        public Point Position { get; set; }
    }

    public abstract class Pointer : BindableObject
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Pointer), 0d);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }

    public class RangePointer : Pointer
    {
        /// <summary>
        /// These range settings are only stored here and nothing draws them, unlike the library,
        /// which paints the range with them.
        /// </summary>
        public double RangeStart { get; set; }

        public double StartOffset { get; set; }

        public double EndOffset { get; set; }

        public Color Color { get; set; }

        public RangeCap RangeCap { get; set; }
    }

    public class Scale : BindableObject
    {
        public Scale()
        {
            Pointers.CollectionChanged += (sender, e) => ShareBindingContext();
        }

        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();

        public double StartValue { get; set; }

        public double EndValue { get; set; }

        public double Interval { get; set; }

        public double StartAngle { get; set; }

        public double SweepAngle { get; set; }

        public double ScaleStartOffset { get; set; }

        public double ScaleEndOffset { get; set; }

        public int MinorTicksPerInterval { get; set; }

        public Color RimColor { get; set; }

        public bool ShowLabels { get; set; }

        public bool ShowTicks { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ShareBindingContext();
        }

        void ShareBindingContext()
        {
            foreach (var pointer in Pointers)
                SetInheritedBindingContext(pointer, BindingContext);
        }
    }

    public class SfCircularGauge : ContentView
    {
        readonly StackLayout headerLabels = new StackLayout();

        public SfCircularGauge()
        {
            Content = headerLabels;
            Scales.CollectionChanged += (sender, e) => ShareBindingContext();
            Headers.CollectionChanged += OnHeadersChanged;
        }

        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();

        public ObservableCollection<Header> Headers { get; } = new ObservableCollection<Header>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ShareBindingContext();
        }

        void OnHeadersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            headerLabels.Children.Clear();
            foreach (var header in Headers)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding(nameof(Header.Text), source: header));
                headerLabels.Children.Add(label);
            }
            ShareBindingContext();
        }

        void ShareBindingContext()
        {
            foreach (var scale in Scales)
                SetInheritedBindingContext(scale, BindingContext);
            foreach (var header in Headers)
                SetInheritedBindingContext(header, BindingContext);
        }
    }
}

namespace Syncfusion.SfGauge.XForms.Base
{
    // The app imports this namespace but uses nothing from it.
    internal static class NamespacePlaceholder
    {
    }
}
