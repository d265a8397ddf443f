// Stand-in for Syncfusion's SfMaskedEdit (Syncfusion.SfMaskedEdit.XForms): an Entry whose typed
// text is held to Mask and kept in Value. A simple mask takes one digit at each '0' and shows the
// other characters as they are ("000 000 00 00"); ValueMaskFormat says whether Value keeps those
// literals and the '_' prompts of unfilled places. A RegEx mask keeps the text as typed and
// HasError tells whether the whole text matches it. Each change of Value raises ValueChanged.
using System;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.XForms.MaskedEdit
{
    public enum MaskType
    {
        Simple,
        RegEx
    }

    public enum MaskFormat
    {
        ExcludePromptAndLiterals,
        IncludePrompt,
        IncludePromptAndLiterals
    }

    public enum InputValidationMode
    {
        LostFocus
    }

    /// <summary>
    /// This carries no data here, whereas the library's arguments report the new value.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
    }

    public class SfMaskedEdit : Entry
    {
        const char DigitPlace = '0';
        const char Prompt = '_';

        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(SfMaskedEdit), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).OnValueChanged());

        public static readonly BindableProperty MaskProperty =
            BindableProperty.Create(nameof(Mask), typeof(string), typeof(SfMaskedEdit), null);

        public static readonly BindableProperty MaskTypeProperty =
            BindableProperty.Create(nameof(MaskType), typeof(MaskType), typeof(SfMaskedEdit), MaskType.Simple);

        public static readonly BindableProperty ValueMaskFormatProperty =
            BindableProperty.Create(nameof(ValueMaskFormat), typeof(MaskFormat), typeof(SfMaskedEdit), MaskFormat.ExcludePromptAndLiterals);

        public static readonly BindableProperty WatermarkProperty = BindableProperty.Create(nameof(Watermark), typeof(string), typeof(SfMaskedEdit), null,
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).Placeholder = (string)n);

        public static readonly BindableProperty WatermarkColorProperty = BindableProperty.Create(nameof(WatermarkColor), typeof(Color), typeof(SfMaskedEdit), Color.Default,
            propertyChanged: (b, o, n) => ((SfMaskedEdit)b).PlaceholderColor = (Color)n);

        public static readonly BindableProperty ValidationModeProperty =
            BindableProperty.Create(nameof(ValidationMode), typeof(InputValidationMode), typeof(SfMaskedEdit), InputValidationMode.LostFocus);

        /// <summary>
        /// The border colors, HidePromptOnLeave, SkipLiterals and ValidationMode are only stored
        /// and nothing here reads them, so no border or error border is drawn as the library would.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfMaskedEdit), Color.Default);

        public static readonly BindableProperty ErrorBorderColorProperty =
            BindableProperty.Create(nameof(ErrorBorderColor), typeof(Color), typeof(SfMaskedEdit), Color.Default);

        public static readonly BindableProperty HidePromptOnLeaveProperty =
            BindableProperty.Create(nameof(HidePromptOnLeave), typeof(bool), typeof(SfMaskedEdit), false);

        public static readonly BindableProperty SkipLiteralsProperty =
            BindableProperty.Create(nameof(SkipLiterals), typeof(bool), typeof(SfMaskedEdit), false);

        bool applying;
        char passwordChar;

        public SfMaskedEdit()
        {
            TextChanged += (sender, e) => ApplyMask(e.NewTextValue);
        }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;

        /// <summary>True while the text does not fill or match the mask.</summary>
        public bool HasError
        {
            get
            {
                if (string.IsNullOrEmpty(Mask))
                    return false;
                if (MaskType == MaskType.RegEx)
                    return !Regex.IsMatch(Text ?? "", "^(?:" + Mask + ")$");
                FillSimpleMask(Text ?? "", out _, out bool complete);
                return !complete;
            }
        }

        public char PasswordChar
        {
            get => passwordChar;
            set
            {
                passwordChar = value;
                IsPassword = value != '\0';
            }
        }

        /// <summary>
        /// The password delay settings are only stored, and typed characters are hidden at once
        /// through IsPassword.
        /// </summary>
        public double PasswordDelayDuration { get; set; }

        public bool EnablePasswordDelay { get; set; }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public string Mask
        {
            get => (string)GetValue(MaskProperty);
            set => SetValue(MaskProperty, value);
        }

        public MaskType MaskType
        {
            get => (MaskType)GetValue(MaskTypeProperty);
            set => SetValue(MaskTypeProperty, value);
        }

        public MaskFormat ValueMaskFormat
        {
            get => (MaskFormat)GetValue(ValueMaskFormatProperty);
            set => SetValue(ValueMaskFormatProperty, value);
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public Color WatermarkColor
        {
            get => (Color)GetValue(WatermarkColorProperty);
            set => SetValue(WatermarkColorProperty, value);
        }

        public InputValidationMode ValidationMode
        {
            get => (InputValidationMode)GetValue(ValidationModeProperty);
            set => SetValue(ValidationModeProperty, value);
        }

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color ErrorBorderColor
        {
            get => (Color)GetValue(ErrorBorderColorProperty);
            set => SetValue(ErrorBorderColorProperty, value);
        }

        public bool HidePromptOnLeave
        {
            get => (bool)GetValue(HidePromptOnLeaveProperty);
            set => SetValue(HidePromptOnLeaveProperty, value);
        }

        public bool SkipLiterals
        {
            get => (bool)GetValue(SkipLiteralsProperty);
            set => SetValue(SkipLiteralsProperty, value);
        }

        void OnValueChanged()
        {
            if (!applying)
                ApplyMask(Value?.ToString());
            ValueChanged?.Invoke(this, new ValueChangedEventArgs());
        }

        /// <summary>Puts the input through a simple mask into Text and Value.</summary>
        void ApplyMask(string input)
        {
            if (applying)
                return;

            input = input ?? "";
            string text = input, value = input;
            if (!string.IsNullOrEmpty(Mask) && MaskType != MaskType.RegEx)
                text = FillSimpleMask(input, out value, out _);

            applying = true;
            try
            {
                Text = text;
                if (Value != null || value.Length > 0)
                    Value = value;
            }
            finally
            {
                applying = false;
            }
        }

        /// <summary>
        /// Only '0' is a place in this stub's simple mask, and any other mask character is copied
        /// as a literal, whereas the library also knows other place characters, such as ones for
        /// letters.
        /// </summary>
        string FillSimpleMask(string input, out string value, out bool complete)
        {
            var text = new StringBuilder();
            var places = new StringBuilder();
            var withPrompts = new StringBuilder();
            int next = 0;
            foreach (char maskChar in Mask)
            {
                if (maskChar == DigitPlace)
                {
                    while (next < input.Length && !char.IsDigit(input[next]))
                        next++;
                    char place = next < input.Length ? input[next++] : Prompt;
                    if (place != Prompt)
                        text.Append(place);
                    places.Append(place);
                    withPrompts.Append(place);
                }
                else
                {
                    if (next < input.Length)
                    {
                        text.Append(maskChar);
                        if (input[next] == maskChar)
                            next++;
                    }
                    withPrompts.Append(maskChar);
                }
            }

            complete = places.ToString().IndexOf(Prompt) < 0;
            string digits = places.ToString().TrimEnd(Prompt);
            switch (ValueMaskFormat)
            {
                case MaskFormat.IncludePrompt:
                    value = digits.Length == 0 ? "" : places.ToString();
                    break;
                case MaskFormat.IncludePromptAndLiterals:
                    value = digits.Length == 0 ? "" : withPrompts.ToString();
                    break;
                default:
                    value = digits;
                    break;
            }
            return text.ToString();
        }
    }
}
