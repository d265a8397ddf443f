/*
 * Wraps the page's markup in a template built in code: a title row with a fixed title and two
 * square buttons on the trailing side, above a presenter for the page content. The buttons get
 * their commands through template bindings, so whatever object is the page's BindingContext
 * supplies FavouriteCommand and BookmarkCommand.
 */
using Xamarin.Forms;
using AlneTra.Controls;
using Syncfusion.XForms.Buttons;

namespace AlneTra.Views.Detail
{
    public partial class ArticleDetailPage : ContentPage
    {
        public ArticleDetailPage()
        {
            // The title bar with favourite and bookmark buttons frames the page content; it is set
            // before the markup, so the content it presents keeps the page's binding context.
            ControlTemplate = new ControlTemplate(LoadDataTemplate);
            InitializeComponent();
        }

        /// <summary>
        /// Passed as the template factory, so each application of the template builds new controls.
        /// </summary>
        static object LoadDataTemplate()
        {
            var favouriteButton = new SfButton
            {
                StyleId = "favouriteButton",
                CornerRadius = new Thickness(4),
                HeightRequest = 40,
                Text = "\uE803",
                WidthRequest = 40
            };
            // TemplateBinding resolves against the templated page, so this path reads the page's
            // BindingContext.
            favouriteButton.SetBinding(SfButton.CommandProperty, new TemplateBinding("BindingContext.FavouriteCommand"));
            // The command receives the button itself as its parameter.
            favouriteButton.CommandParameter = favouriteButton;
            // The style is looked up by key at runtime and follows later changes to that resource.
            favouriteButton.SetDynamicResource(VisualElement.StyleProperty, "NavigationBarButtonStyle");

            var bookmarkButton = new SfButton
            {
                StyleId = "bookmarkButton",
                CornerRadius = new Thickness(4),
                HeightRequest = 40,
                Text = "\uE836",
                WidthRequest = 40
            };
            bookmarkButton.SetBinding(SfButton.CommandProperty, new TemplateBinding("BindingContext.BookmarkCommand"));
            bookmarkButton.CommandParameter = bookmarkButton;
            bookmarkButton.SetDynamicResource(VisualElement.StyleProperty, "NavigationBarButtonStyle");

            var trailingView = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            // The order of adding sets the order of the buttons in the row.
            trailingView.Children.Add(favouriteButton);
            trailingView.Children.Add(bookmarkButton);

            var titleView = new TitleView
            {
                Title = "Brainstorm",
                TrailingView = trailingView
            };

            // Zero spacing puts the content directly under the title row.
            var root = new StackLayout
            {
                Spacing = 0
            };
            root.Children.Add(titleView);
            // Shows the page's Content created by InitializeComponent.
            root.Children.Add(new ContentPresenter());
            return root;
        }
    }
}
