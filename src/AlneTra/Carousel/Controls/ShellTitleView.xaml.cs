/*
 * A XAML-backed content view that exposes a bindable Title string, which its markup can show as a
 * shell page title.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace AlneTra.Carousel.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShellTitleView : ContentView
    {
        /// <summary>
        /// No change callback is set, so the title only reaches the screen through bindings in the
        /// XAML.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ShellTitleView), default(string));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public ShellTitleView()
        {
            InitializeComponent();
        }
    }
}
