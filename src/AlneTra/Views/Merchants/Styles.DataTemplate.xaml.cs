/*
 * Builds, in code, a DataTemplate for the Styles resource dictionary whose content is an
 * end-aligned horizontal row holding two SfButtons, labelled Filter and Sorting. Each button shows
 * an icon-font glyph beside a text label. Fonts and styles are read from
 * Application.Current.Resources each time a template instance is created. The buttons' commands
 * are bound to FilterCommand and SortCommand, so the BindingContext the created view receives must
 * expose those properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Views.Merchants
{
    public partial class Styles : ResourceDictionary
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once per created instance, so every row gets its own controls and
            // all resource lookups happen then, not when LoadDataTemplate is called; a missing key
            // surfaces at that point.
            return new DataTemplate(() =>
            {
                var stackSize = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    Spacing = 8,
                    VerticalOptions = LayoutOptions.Center,
                };
                // A dynamic resource keeps the background tied to the "Gray-White" key, so
                // replacing that resource later recolors existing rows, unlike the one-time style
                // and font lookups.
                stackSize.SetDynamicResource(VisualElement.BackgroundColorProperty, "Gray-White");

                var btnFilter = new SfButton
                {
                    Margin = 0,
                    Padding = 0,
                    CornerRadius = 4,
                    HeightRequest = 32,
                    Style = (Style)Application.Current.Resources["SfButtonStyle"],

                    Content = new StackLayout
                    {
                        Padding = new Thickness(8, 5, 8, 6),
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 8,
                        VerticalOptions = LayoutOptions.Center,
                        Children =
                        {
                            new Label
                            {
                                // The `as string` cast gives null for a non-string resource and
                                // leaves the default font, whereas the direct (Style) casts throw
                                // on a wrong type.
                                FontFamily = Application.Current.Resources["FontIcons"] as string, FontSize = 18,
                                Style = (Style)Application.Current.Resources["OptionButtonLabelStyle"],
                                Text = "\uE804",
                                VerticalTextAlignment = TextAlignment.End
                            },

                            new Label
                            {
                                FontFamily = Application.Current.Resources["Montserrat-SemiBold"] as string,
                                Style = (Style)Application.Current.Resources["OptionButtonLabelStyle"],
                                Text = "Filter",
                                VerticalTextAlignment = TextAlignment.Center
                            }
                        }
                    }
                };
                // With no explicit Source, the path resolves against the button's inherited
                // BindingContext.
                btnFilter.SetBinding(SfButton.CommandProperty, new Binding("FilterCommand"));

                // Unlike the filter button, this one sets no Margin, Padding or HeightRequest, and
                // its inner row no VerticalOptions, so those come from SfButtonStyle or defaults.
                var btnSort = new SfButton
                {
                    CornerRadius = 4,
                    Style = (Style)Application.Current.Resources["SfButtonStyle"],
                    Content = new StackLayout
                    {
                        Padding = new Thickness(8, 5, 8, 6),
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 8,
                        Children =
                        {
                            new Label
                            {
                                FontFamily = Application.Current.Resources["FontIcons"] as string, FontSize = 18,
                                Style = (Style)Application.Current.Resources["OptionButtonLabelStyle"],
                                Text = "\uE80C",
                                VerticalTextAlignment = TextAlignment.End
                            },

                            new Label
                            {
                                FontFamily = Application.Current.Resources["Montserrat-SemiBold"] as string,
                                Style = (Style)Application.Current.Resources["OptionButtonLabelStyle"],
                                Text = "Sorting"
                            }
                        }
                    }
                };
                btnSort.SetBinding(SfButton.CommandProperty, new Binding("SortCommand"));

                // Adding order sets the left-to-right order: Filter, then Sorting.
                stackSize.Children.Add(btnFilter);
                stackSize.Children.Add(btnSort);

                return stackSize;
            });
        }
    }
}
