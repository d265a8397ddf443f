using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Controls
{
    /// <summary>
    /// Frame of the cards and forms. Beside the Frame's own corner radius, border colour and
    /// shadow it carries the width of the border line.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class CustomShadowFrame : Frame
    {
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CustomShadowFrame), 1d);

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }
}
