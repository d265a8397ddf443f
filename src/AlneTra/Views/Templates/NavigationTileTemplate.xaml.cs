/*
 * Code-behind for a Grid used as a XAML template; the constructor builds its contents from the
 * compiled markup.
 */
using System;
using AlneTra.Fonts;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile), Preserve(AllMembers = true)]
    public partial class NavigationTileTemplate : Grid
    {
        public NavigationTileTemplate()
        {
            // Creates the XAML-declared children; any x:Name fields stay null until this returns.
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {

        }
    }
}
