/*
 * Code-behind for a StackLayout-based component whose child controls are declared in its XAML,
 * which the constructor loads.
 */
using BarcodeScanner.XF;
using FFImageLoading.Svg.Forms;
using AlneTra.Converters;
using AlneTra.Utils;
using AlneTra.ViewModels.Components.BaseButton;
using AlneTra.Views.Components.VerticalExpansion;
using AlneTra.Views.Custom;

using StringsResource;
using StringsResource.Languages;

using Syncfusion.XForms.Buttons;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable enable
namespace AlneTra.Views.Components.BaseButton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Preserve(AllMembers = true)]
    public partial class BaseButton : StackLayout
    {
        public BaseButton()
        {
            // Creates the XAML-declared children; it is compiled at build time, so markup errors
            // show up then.
            InitializeComponent();
        }
    }
}
