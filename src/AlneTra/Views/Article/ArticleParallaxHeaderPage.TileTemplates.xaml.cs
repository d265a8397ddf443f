/*
 * Builds the item templates for the page's article tiles and reviews, and each template call
 * creates fresh views. Tiles get the page's BindingContext through a bound property, and each
 * review sits below a divider styled from page or application resources.
 */
using AlneTra.Models.Asset;
using AlneTra.Models.Review;
using AlneTra.Services;
using AlneTra.ViewModels.Article;
using AlneTra.ViewModels.Review;
using AlneTra.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfListView.XForms;
using Xamarin.Essentials;
using AlneTra.Converters;

namespace AlneTra.Views.Article
{
    public partial class ArticleParallaxHeaderPage : ContentPage
    {
        private DataTemplate CreateArticleTileTemplate()
        {
            return new DataTemplate(() =>
            {
                var tile = new ArticleTileTemplate();
                // Using the page as the source keeps the tile updated when the page's
                // BindingContext changes, separate from the tile's own item context.
                tile.SetBinding(ArticleTileTemplate.ParentBindingContextProperty, new Binding("BindingContext", source: this));
                return tile;
            });
        }

        private DataTemplate CreateReviewTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0d
                };

                var divider = new BoxView
                {
                    HeightRequest = Device.Idiom == TargetIdiom.Desktop ? 0d : 1d,
                    Style = FindStyle("BoxViewStyle")
                };
                layout.Children.Add(divider);

                var review = new ReviewTemplate();
                review.SetValue(Layout.PaddingProperty, new Thickness(16d, 16d, 0d, 0d));
                review.SetValue(Grid.ColumnSpacingProperty, 0d);
                layout.Children.Add(review);

                return layout;
            });
        }

        private Style FindStyle(string key)
        {
            // A page entry that is not a Style returns null here without checking application
            // resources.
            if (Resources != null && Resources.TryGetValue(key, out var pageStyle))
                return pageStyle as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
                return appStyle as Style;

            return null;
        }
    }
}
