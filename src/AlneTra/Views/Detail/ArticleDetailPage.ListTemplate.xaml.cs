/*
 * Builds the article list's item template, where each created ArticleListTemplate also gets the
 * page's own binding context through a separate bound property.
 */
using Xamarin.Forms;
using AlneTra.Views.Templates;

namespace AlneTra.Views.Detail
{
    public partial class ArticleDetailPage : ContentPage
    {
        private DataTemplate CreateArticleItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var articleTemplate = new ArticleListTemplate();
                // Bound with the page as source, this property follows later changes to the page's
                // BindingContext, while the item's own BindingContext stays the list item.
                articleTemplate.SetBinding(ArticleListTemplate.ParentBindingContextProperty, new Binding("BindingContext", source: this));
                return articleTemplate;
            });
        }
    }
}
