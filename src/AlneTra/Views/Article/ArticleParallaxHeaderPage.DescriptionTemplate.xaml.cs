/*
 * Builds a data template that turns each item into a horizontal row: a fixed icon label beside a
 * label bound to the item's Description. Font families come from FindResource, which checks the
 * page's resources first, then the application's, and returns null if neither has the key. Colors
 * are set as dynamic resources, so they follow later resource changes.
 */
using Xamarin.Forms;

namespace AlneTra.Views.Article
{
    public partial class ArticleParallaxHeaderPage
    {
        private DataTemplate CreateDescriptionTemplate()
        {
            // The factory runs for each realized item, so every row gets its own labels.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var iconLabel = new Label
                {
                    Margin = Device.RuntimePlatform == Device.iOS
                        ? new Thickness(0, 10, 0, 0)
                        : new Thickness(0, 3, 0, 0),
                    FontFamily = (string)FindResource("FontIcons"),
                    FontSize = 14,
                    Text = "\uE720"
                };
                iconLabel.SetDynamicResource(Label.TextColorProperty, "Gray-500");
                layout.Children.Add(iconLabel);

                var descriptionLabel = new Label
                {
                    FontFamily = (string)FindResource("Montserrat-Medium"),
                    FontSize = 14,
                    LineHeight = 1.5
                };
                // The path is resolved against each item's binding context, so items need a
                // Description property.
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.SetDynamicResource(Label.TextColorProperty, "Gray-700");
                layout.Children.Add(descriptionLabel);

                return layout;
            });
        }

        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // A page resource wins over an application resource with the same key.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }
    }
}
