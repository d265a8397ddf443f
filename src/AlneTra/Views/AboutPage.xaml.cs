/*
 * Code-behind for an about page whose tap command hands a tapped string to the platform launcher
 * to open.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Builds a new command on every read, passing the command parameter straight to the
        /// launcher.
        /// </summary>
        public static ICommand TapCommand => new Command<string>(async (url) =>
        {
            await Xamarin.Essentials.Launcher.OpenAsync(url);
        });
        public AboutPage()
        {
            InitializeComponent();

            BindingContext = this;
        }
    }
}
