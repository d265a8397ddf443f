// Stand-in for Syncfusion's SfRating (Syncfusion.SfRating.XForms): a row of ItemCount stars, as
// many filled as Value; tapping the n-th star sets Value to n unless ReadOnly, and each change of
// Value raises ValueChanged with the new value. RatingSettings keeps the colours the app sets.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class ValueEventArgs : EventArgs
    {
        internal ValueEventArgs(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }

    public class SfRatingSettings
    {
        public Color RatedFill { get; set; }

        public Color RatedStroke { get; set; }

        public double RatedStrokeWidth { get; set; }

        public Color UnRatedFill { get; set; }

        public Color UnRatedStroke { get; set; }

        public double UnRatedStrokeWidth { get; set; }
    }

    public class SfRating : ContentView
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfRating)b).OnValueChanged((double)n));

        public static readonly BindableProperty ItemCountProperty = BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5,
            propertyChanged: (b, o, n) => ((SfRating)b).BuildStars());

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 14d,
            propertyChanged: (b, o, n) => ((SfRating)b).BuildStars());

        public static readonly BindableProperty ItemSpacingProperty = BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfRating), 0d,
            propertyChanged: (b, o, n) => ((SfRating)b).row.Spacing = (double)n);

        public static readonly BindableProperty ReadOnlyProperty =
            BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(SfRating), false);

        /// <summary>
        /// RatingSettings is only stored: no star reads its fills, strokes or widths, unlike
        /// Syncfusion's SfRating, which colours rated and unrated items from them.
        /// </summary>
        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create(nameof(RatingSettings), typeof(SfRatingSettings), typeof(SfRating), null);

        readonly StackLayout row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

        public SfRating()
        {
            Content = row;
            BuildStars();
        }

        public event EventHandler<ValueEventArgs> ValueChanged;

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int ItemCount
        {
            get => (int)GetValue(ItemCountProperty);
            set => SetValue(ItemCountProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public SfRatingSettings RatingSettings
        {
            get => (SfRatingSettings)GetValue(RatingSettingsProperty);
            set => SetValue(RatingSettingsProperty, value);
        }

        void OnValueChanged(double value)
        {
            ShowValue();
            ValueChanged?.Invoke(this, new ValueEventArgs(value));
        }

        void BuildStars()
        {
            row.Children.Clear();
            for (int i = 1; i <= ItemCount; i++)
            {
                int starValue = i;
                // Each star is a Label showing a filled or hollow star character, with ItemSize
                // used as its font size, and a tap sets a whole number; Syncfusion draws shapes
                // and, with its Precision setting, can take half or exact values.
                var star = new Label { FontSize = ItemSize };
                star.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        if (!ReadOnly)
                            Value = starValue;
                    })
                });
                row.Children.Add(star);
            }
            ShowValue();
        }

        void ShowValue()
        {
            for (int i = 0; i < row.Children.Count; i++)
                ((Label)row.Children[i]).Text = i < Value ? "\u2605" : "\u2606";
        }
    }
}
