/*
 * Builds the list item view for the article detail page in code: a horizontal stack holding a
 * small icon label and a label bound to the item's Description. Fonts are looked up by key, first
 * in the resources of the elements in parentValues and then in the application's resources. Colors
 * are attached as dynamic resources, so they update if those resource entries change later.
 */
using Xamarin.Forms;

namespace AlneTra.Views.Detail
{
    [Xamarin.Forms.Internals.PreserveAttribute(AllMembers = true)]
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ArticleDetailPage : Xamarin.Forms.ContentPage
    {
        private sealed partial class cm
        {
            /// <summary>
            /// Set this before LoadDataTemplate runs; if it is left null, fonts come only from
            /// application resources.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                Xamarin.Forms.StackLayout layout = new Xamarin.Forms.StackLayout
                {
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal
                };

                Xamarin.Forms.Label icon = new Xamarin.Forms.Label
                {
                    Margin = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS
                        ? new Xamarin.Forms.Thickness(0, 10, 0, 0)
                        : new Xamarin.Forms.Thickness(0, 3, 0, 0),
                    FontFamily = (string)FindResource("FontIcons"),
                    FontSize = 14,
                    Text = "\uE720"
                };
                icon.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Gray-500");
                layout.Children.Add(icon);

                Xamarin.Forms.Label description = new Xamarin.Forms.Label
                {
                    FontFamily = (string)FindResource("Montserrat-Medium"),
                    FontSize = 14,
                    LineHeight = 1.5
                };
                // The path is resolved against each item's BindingContext at runtime.
                description.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");
                description.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "Gray-700");
                layout.Children.Add(description);

                return layout;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // Entries are checked in array order, so an earlier element's resource shadows
                    // the same key further on. Entries that are not VisualElements are skipped.
                    foreach (object parent in parentValues)
                    {
                        if (parent is Xamarin.Forms.VisualElement element
                            && element.Resources != null
                            && element.Resources.TryGetValue(key, out object value))
                        {
                            return value;
                        }
                    }
                }

                if (Xamarin.Forms.Application.Current != null
                    && Xamarin.Forms.Application.Current.Resources != null
                    && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out object applicationValue))
                {
                    return applicationValue;
                }

                // A null here leaves the label on its default font.
                return null;
            }
        }

        private sealed partial class cn
        {
            internal object[] parentValues;
            internal AlneTra.Views.Detail.ArticleDetailPage root;
        }
    }
}
