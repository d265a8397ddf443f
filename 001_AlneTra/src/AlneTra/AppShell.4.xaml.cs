using Carousel.Views;
using MvvmHelpers;
using AlneTra.Resources;
using AlneTra.Views;
using AlneTra.Views.Login;
using AlneTra.Views.Merchants;
using AlneTra.Views.Merchants.Popup;
using AlneTra.Views.Onboarding;
using AlneTra.Views.Popup;
using AlneTra.Views.Shopping;
using System;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra
{
    public partial class AppShell : Shell
    {
        static BaseViewModel viewModel = new BaseViewModel();
        public AppShell()
        {
            // Started without being awaited, before InitializeComponent. The language prompt is
            // shown on every shell creation, even after a language has been saved.
            MvvmHelpers.Utils.SafeFireAndForget(SetLanguageStrings(), null, false);
            InitializeComponent();
        }

        /// <summary>
        /// Set language dictionary for current language
        /// </summary>
        /// <returns></returns>
        private async Task SetLanguageStrings()
        {
            // Applies the saved or detected language first, so the prompt itself is shown in that
            // language.
            NApp.SetLanguage();
            await NApp.ShowChangeLanguageUI(viewModel);
        }

        /// <summary>
        /// Item template: a centered label bound to the item's Text
        /// </summary>
        private static DataTemplate CreateItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 10, 0, 10),
                    FontSize = 17,
                    HeightRequest = 30,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "Text");
                // A dynamic resource, so the colour follows theme changes at runtime.
                label.SetDynamicResource(Label.TextColorProperty, "PrimaryDarkColor");
                // The font is applied only when the resource exists. Otherwise the platform
                // default font is kept.
                if (Application.Current.Resources.TryGetValue("Montserrat-Regular", out var fontFamily))
                    label.FontFamily = (string)fontFamily;

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Row 0 is a fixed 1-unit strip above the text, and the label's stack sits in the
                // star row below it.
                Grid.SetRow(stack, 1);
                stack.Children.Add(label);

                var grid = new Grid
                {
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1) },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };
                grid.Children.Add(stack);

                return grid;
            });
        }
    }
}
