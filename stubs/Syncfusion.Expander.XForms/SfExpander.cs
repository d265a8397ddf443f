// Stand-in for Syncfusion's SfExpander (Syncfusion.Expander.XForms): shows Header, and Content
// below it while IsExpanded; tapping the header opens or closes the content.
using Xamarin.Forms;

namespace Syncfusion.XForms.Expander
{
    public enum AnimationEasing
    {
        None,
        SinInOut
    }

    public enum HeaderIconPosition
    {
        None,
        Right
    }

    public class SfExpander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander), null,
            propertyChanged: (b, o, n) => ((SfExpander)b).headerHolder.Content = (View)n);

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander), null,
            propertyChanged: (b, o, n) => ((SfExpander)b).contentHolder.Content = (View)n);

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfExpander)b).contentHolder.IsVisible = (bool)n);

        /// <summary>
        /// Only stored: the content appears and disappears at once, while Syncfusion's expander
        /// animates the change with this easing.
        /// </summary>
        public static readonly BindableProperty AnimationEasingProperty =
            BindableProperty.Create(nameof(AnimationEasing), typeof(AnimationEasing), typeof(SfExpander), AnimationEasing.None);

        /// <summary>
        /// Only stored: no expand icon is drawn in the header, while Syncfusion's expander shows
        /// one at this position.
        /// </summary>
        public static readonly BindableProperty HeaderIconPositionProperty =
            BindableProperty.Create(nameof(HeaderIconPosition), typeof(HeaderIconPosition), typeof(SfExpander), HeaderIconPosition.None);

        readonly ContentView headerHolder = new ContentView();
        readonly ContentView contentHolder = new ContentView { IsVisible = false };

        public SfExpander()
        {
            Spacing = 0;
            headerHolder.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) });
            Children.Add(headerHolder);
            Children.Add(contentHolder);
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public AnimationEasing AnimationEasing
        {
            get => (AnimationEasing)GetValue(AnimationEasingProperty);
            set => SetValue(AnimationEasingProperty, value);
        }

        public HeaderIconPosition HeaderIconPosition
        {
            get => (HeaderIconPosition)GetValue(HeaderIconPositionProperty);
            set => SetValue(HeaderIconPositionProperty, value);
        }
    }
}
