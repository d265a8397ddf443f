/*
 * Builds a bar in code with three columns: auto, star, auto. The title label sits in the middle
 * column and follows Title through a binding to the bar itself. LeadingView and TrailingView are
 * placed in the side columns by one shared property-changed handler, which takes the old view out
 * when either is replaced. Colour and font come from dynamic resources, so the label follows later
 * changes to those resource keys.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Controls
{
    /// <summary>
    /// Title bar of the detail pages: an optional leading view (usually the back button), the
    /// title in the middle and an optional trailing view (share, bookmark...).
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TitleView : Grid
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleView), default(string));

        public static readonly BindableProperty LeadingViewProperty =
            BindableProperty.Create(nameof(LeadingView), typeof(View), typeof(TitleView), null, propertyChanged: OnSideViewChanged);

        public static readonly BindableProperty TrailingViewProperty =
            BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(TitleView), null, propertyChanged: OnSideViewChanged);

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public View LeadingView
        {
            get => (View)GetValue(LeadingViewProperty);
            set => SetValue(LeadingViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public TitleView()
        {
            Padding = new Thickness(16, 8);
            HeightRequest = 64;
            ColumnSpacing = 0;
            // The side columns size to their content, so with no side views the star column takes
            // all the width inside the padding.
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                FontSize = 16,
                Margin = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // The keys are looked up in the resources at runtime and the label follows later
            // changes to them.
            titleLabel.SetDynamicResource(Label.TextColorProperty, "Gray-900");
            titleLabel.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            // The source is the bar itself, not its BindingContext, so a Title set or bound on the
            // bar reaches the label.
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));
            Children.Add(titleLabel, 1, 0);
        }

        /// <summary>
        /// The old view leaves the bar and the new one takes the first column (leading) or the
        /// last column (trailing).
        /// </summary>
        private static void OnSideViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var titleView = (TitleView)bindable;
            if (oldValue is View oldView)
                titleView.Children.Remove(oldView);

            if (newValue is View newView)
            {
                // The handler runs after the new value is stored, so LeadingView already holds the
                // new view when leading was set. A view set as trailing goes to column 2.
                var column = titleView.LeadingView == newView ? 0 : 2;
                newView.VerticalOptions = LayoutOptions.Center;
                titleView.Children.Add(newView, column, 0);
            }
        }
    }
}
