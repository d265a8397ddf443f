/*
 * Builds an article page whose markup content is wrapped in a title bar created in code. The
 * constructor may add a font-size resource, then installs a control template, then loads the
 * markup. The template factory stacks a title bar holding back, share and bookmark buttons above a
 * presenter that shows the page's own content. Each button's command comes from the page's binding
 * context through template bindings.
 */
using AlneTra.Controls;
using Syncfusion.XForms.Buttons;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Article
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleParallaxHeaderPage : ContentPage
    {
        #region Constructors

        public ArticleParallaxHeaderPage()
        {
            // Only iOS displays with density 3 get a "Tiny" value of 14 here; other platforms and
            // densities get no entry from this code.
            if (Device.RuntimePlatform == Device.iOS)
                if (DeviceDisplay.MainDisplayInfo.Density == 3)
                    Resources.Add("Tiny", 14f);

            // The title bar with back, share and bookmark buttons frames the page content; it is
            // set before the markup, so the content it presents keeps the page's binding context.
            ControlTemplate = new ControlTemplate(CreateTitleTemplate);
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called through the control template to build its tree, which is a vertical stack holding
        /// the title bar first and the content presenter second.
        /// </summary>
        private View CreateTitleTemplate()
        {
            var root = new StackLayout();
            var titleView = new TitleView();
            var trailingLayout = new StackLayout();

            var backButton = new SfButton { StyleId = "backButton" };
            var shareButton = new SfButton { StyleId = "shareButton" };
            var bookmarkButton = new SfButton { StyleId = "bookmarkButton" };

            // The name scope on the root registers each button under the same name as its StyleId,
            // so the buttons can be found by name within this template's tree.
            var nameScope = new NameScope();
            NameScope.SetNameScope(root, nameScope);
            ((INameScope)nameScope).RegisterName("backButton", backButton);
            ((INameScope)nameScope).RegisterName("shareButton", shareButton);
            ((INameScope)nameScope).RegisterName("bookmarkButton", bookmarkButton);

            root.Spacing = 0;
            titleView.Title = "Brainstorm";

            // A template binding resolves against the templated page, so this path reads
            // BackButtonCommand from the page's binding context; each button passes itself as its
            // command parameter.
            backButton.SetBinding(SfButton.CommandProperty, new TemplateBinding("BindingContext.BackButtonCommand"));
            backButton.CommandParameter = backButton;
            backButton.CornerRadius = new Thickness(4);
            backButton.Style = (Style)FindResource("IconButtonStyle");
            backButton.Text = "\uE80B";
            titleView.LeadingView = backButton;

            // Share and bookmark sit side by side in the trailing area, each requested at 40 by
            // 40.
            trailingLayout.Orientation = StackOrientation.Horizontal;

            shareButton.SetBinding(SfButton.CommandProperty, new TemplateBinding("BindingContext.ShareButtonCommand"));
            shareButton.CommandParameter = shareButton;
            shareButton.CornerRadius = new Thickness(4);
            shareButton.HeightRequest = 40;
            shareButton.Style = (Style)FindResource("IconButtonStyle");
            shareButton.Text = "\uE806";
            shareButton.WidthRequest = 40;
            trailingLayout.Children.Add(shareButton);

            bookmarkButton.SetBinding(SfButton.CommandProperty, new TemplateBinding("BindingContext.BookmarkCommand"));
            bookmarkButton.CommandParameter = bookmarkButton;
            bookmarkButton.CornerRadius = new Thickness(4);
            bookmarkButton.HeightRequest = 40;
            bookmarkButton.Style = (Style)FindResource("NavigationBarButtonStyle");
            bookmarkButton.Text = "\uE836";
            bookmarkButton.WidthRequest = 40;
            trailingLayout.Children.Add(bookmarkButton);

            titleView.TrailingView = trailingLayout;

            root.Children.Add(titleView);
            // With zero spacing, the presenter starts directly under the title bar and shows the
            // content loaded by InitializeComponent.
            root.Children.Add(new ContentPresenter());

            return root;
        }

        #endregion
    }
}
