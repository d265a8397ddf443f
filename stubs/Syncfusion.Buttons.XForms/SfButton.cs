// Stand-in for Syncfusion's SfButton (Syncfusion.Buttons.XForms): a bordered view that shows its
// Text (with the icon of ImageSource when ShowIcon is set) unless Content gives a view of its
// own. SendClicked, the tap, runs Command with CommandParameter and raises Clicked while the
// button is enabled and the command can execute.
using System;
using System.Windows.Input;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Graphics;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// This stub offers only two alignments; the Syncfusion enum also has others, such as Right,
    /// Top and Bottom.
    /// </summary>
    public enum ImageAlignment
    {
        Left,
        Start
    }

    public class SfButton : SfBorder
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfButton), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfButton), Color.Default);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfButton), null);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfButton), 14d);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(SfButton), FontAttributes.None);

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        public static readonly BindableProperty VerticalTextAlignmentProperty =
            BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(SfButton), TextAlignment.Center);

        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfButton), null);

        public static readonly BindableProperty ShowIconProperty =
            BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfButton), false);

        public static readonly BindableProperty ImageAlignmentProperty =
            BindableProperty.Create(nameof(ImageAlignment), typeof(ImageAlignment), typeof(SfButton), ImageAlignment.Left);

        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.Create(nameof(BackgroundGradient), typeof(SfGradientBrush), typeof(SfButton), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SfButton), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfButton), null);

        public event EventHandler Clicked;

        public SfButton()
        {
            var icon = new Image();
            icon.SetBinding(Image.SourceProperty, new Binding(nameof(ImageSource), source: this));
            icon.SetBinding(IsVisibleProperty, new Binding(nameof(ShowIcon), source: this));

            var label = new Label();
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
            label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
            label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            label.SetBinding(Label.FontAttributesProperty, new Binding(nameof(FontAttributes), source: this));
            label.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding(nameof(HorizontalTextAlignment), source: this));
            label.SetBinding(Label.VerticalTextAlignmentProperty, new Binding(nameof(VerticalTextAlignment), source: this));

            // The icon always sits before the label, whatever ImageAlignment says, because this
            // stub never reads that property; the Syncfusion button places its icon according to
            // ImageAlignment.
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 8, Children = { icon, label } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public bool ShowIcon
        {
            get => (bool)GetValue(ShowIconProperty);
            set => SetValue(ShowIconProperty, value);
        }

        public ImageAlignment ImageAlignment
        {
            get => (ImageAlignment)GetValue(ImageAlignmentProperty);
            set => SetValue(ImageAlignmentProperty, value);
        }

        /// <summary>
        /// This stub only stores the gradient and never paints it; the Syncfusion button fills its
        /// background with it.
        /// </summary>
        public SfGradientBrush BackgroundGradient
        {
            get => (SfGradientBrush)GetValue(BackgroundGradientProperty);
            set => SetValue(BackgroundGradientProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// The tap: runs the command and raises Clicked, unless the button is disabled or its
        /// command cannot execute.
        /// </summary>
        public void SendClicked()
        {
            if (!IsEnabled || (Command != null && !Command.CanExecute(CommandParameter)))
                return;

            Command?.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
