// Stand-in for Syncfusion's SfTextInputLayout (Syncfusion.Core.XForms): a container that shows
// the hint above its input view (an Entry, Editor or masked edit), an optional trailing view
// beside it, and below it the error text while HasError is set, else the helper text.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType
    {
        Filled,
        Outlined
    }

    public enum TrailingViewPosition
    {
        Outside
    }

    /// <summary>The label that shows the hint; the app's theme styles it.</summary>
    public class TextInputHintLabel : Label
    {
    }

    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty InputViewProperty = BindableProperty.Create(nameof(InputView), typeof(View), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).inputHolder.Content = (View)n);

        public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).trailingHolder.Content = (View)n);

        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), null);

        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).UpdateAssistiveLabel());

        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).UpdateAssistiveLabel());

        public static readonly BindableProperty HelperTextProperty = BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), null,
            propertyChanged: (b, o, n) => ((SfTextInputLayout)b).UpdateAssistiveLabel());

        public static readonly BindableProperty InputViewPaddingProperty =
            BindableProperty.Create(nameof(InputViewPadding), typeof(Thickness), typeof(SfTextInputLayout), default(Thickness));

        /// <summary>
        /// This and the container colour and outline radius below are only stored and draw no
        /// filled or outlined box, while Syncfusion's control draws its container from them.
        /// </summary>
        public static readonly BindableProperty ContainerTypeProperty =
            BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

        public static readonly BindableProperty ContainerBackgroundColorProperty =
            BindableProperty.Create(nameof(ContainerBackgroundColor), typeof(Color), typeof(SfTextInputLayout), Color.Default);

        public static readonly BindableProperty OutlineCornerRadiusProperty =
            BindableProperty.Create(nameof(OutlineCornerRadius), typeof(double), typeof(SfTextInputLayout), 0d);

        /// <summary>
        /// Only stored: no toggle is added beside a password entry, unlike Syncfusion's control,
        /// which shows an icon that reveals or hides the typed text.
        /// </summary>
        public static readonly BindableProperty EnablePasswordVisibilityToggleProperty =
            BindableProperty.Create(nameof(EnablePasswordVisibilityToggle), typeof(bool), typeof(SfTextInputLayout), false);

        /// <summary>
        /// Ignored here: the assistive label is hidden while it has no text, so the layout grows
        /// when a message appears, whereas Syncfusion's control keeps that space when this is true.
        /// </summary>
        public static readonly BindableProperty ReserveSpaceForAssistiveLabelsProperty =
            BindableProperty.Create(nameof(ReserveSpaceForAssistiveLabels), typeof(bool), typeof(SfTextInputLayout), false);

        public static readonly BindableProperty TrailingViewPositionProperty =
            BindableProperty.Create(nameof(TrailingViewPosition), typeof(TrailingViewPosition), typeof(SfTextInputLayout), TrailingViewPosition.Outside);

        readonly ContentView inputHolder = new ContentView();
        readonly ContentView trailingHolder = new ContentView();
        readonly Label assistiveLabel = new Label { IsVisible = false };

        public SfTextInputLayout()
        {
            // The hint always sits above the input, whereas Syncfusion's control shows it inside
            // an empty, unfocused input and floats it up on focus.
            var hintLabel = new TextInputHintLabel();
            hintLabel.SetBinding(Label.TextProperty, new Binding(nameof(Hint), source: this));
            inputHolder.SetBinding(PaddingProperty, new Binding(nameof(InputViewPadding), source: this));

            var inputRow = new Grid { ColumnSpacing = 0 };
            inputRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            inputRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            inputRow.Children.Add(inputHolder, 0, 0);
            inputRow.Children.Add(trailingHolder, 1, 0);

            Content = new StackLayout { Spacing = 0, Children = { hintLabel, inputRow, assistiveLabel } };
        }

        public View InputView
        {
            get => (View)GetValue(InputViewProperty);
            set => SetValue(InputViewProperty, value);
        }

        public View TrailingView
        {
            get => (View)GetValue(TrailingViewProperty);
            set => SetValue(TrailingViewProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public string HelperText
        {
            get => (string)GetValue(HelperTextProperty);
            set => SetValue(HelperTextProperty, value);
        }

        public Thickness InputViewPadding
        {
            get => (Thickness)GetValue(InputViewPaddingProperty);
            set => SetValue(InputViewPaddingProperty, value);
        }

        public ContainerType ContainerType
        {
            get => (ContainerType)GetValue(ContainerTypeProperty);
            set => SetValue(ContainerTypeProperty, value);
        }

        public Color ContainerBackgroundColor
        {
            get => (Color)GetValue(ContainerBackgroundColorProperty);
            set => SetValue(ContainerBackgroundColorProperty, value);
        }

        public double OutlineCornerRadius
        {
            get => (double)GetValue(OutlineCornerRadiusProperty);
            set => SetValue(OutlineCornerRadiusProperty, value);
        }

        public bool EnablePasswordVisibilityToggle
        {
            get => (bool)GetValue(EnablePasswordVisibilityToggleProperty);
            set => SetValue(EnablePasswordVisibilityToggleProperty, value);
        }

        public bool ReserveSpaceForAssistiveLabels
        {
            get => (bool)GetValue(ReserveSpaceForAssistiveLabelsProperty);
            set => SetValue(ReserveSpaceForAssistiveLabelsProperty, value);
        }

        public TrailingViewPosition TrailingViewPosition
        {
            get => (TrailingViewPosition)GetValue(TrailingViewPositionProperty);
            set => SetValue(TrailingViewPositionProperty, value);
        }

        void UpdateAssistiveLabel()
        {
            assistiveLabel.Text = HasError ? ErrorText : HelperText;
            assistiveLabel.IsVisible = !string.IsNullOrEmpty(assistiveLabel.Text);
        }
    }
}
