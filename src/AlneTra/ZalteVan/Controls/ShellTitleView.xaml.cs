/*
 * Shell title view that exposes a bindable Title string. The constructor loads its compiled XAML,
 * which can bind to that property.
 */
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XF = Xamarin.Forms;

namespace AlneTra.ZalteVan.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ShellTitleView : ContentView
    {
        /// <summary>
        /// The property has no default value or change callback, so Title is null until it is set.
        /// </summary>
        public static readonly BindableProperty TitleProperty =BindableProperty.Create(propertyName: "Title", returnType: typeof(string), declaringType: typeof(ShellTitleView));

        public string Title
        {
            set => SetValue(TitleProperty, value);
            get => (string) GetValue(TitleProperty);
        }

        public ShellTitleView()
        {
            InitializeComponent();
        }
    }
}
