/*
 * Code-behind for a compiled XAML template that exposes a bindable ParentBindingContext and has
 * tap handlers that flip two icon labels between alternate glyphs.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleActivityTemplate
    {
        /// <summary>
        /// Registered as a bindable property so that XAML can bind to it; no default value is
        /// given, so it reads as null until it is set.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(ArticleActivityTemplate));
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public ArticleActivityTemplate()
        {
            InitializeComponent();
        }

        void Fav_Tapped(object sender, System.EventArgs e)
        {
            // Fav becomes Favourite, and any other icon, Favourite included, becomes Fav.
            labelFav.IconName = (labelFav.IconName == Fonts.IconFontEnum.Fav) ? Fonts.IconFontEnum.Favourite : Fonts.IconFontEnum.Fav;
        }

        void Bookmark_Tapped(object sender, System.EventArgs e)
        {
            // Any icon other than Bookmark_Line, including BookmarkFill, turns back to
            // Bookmark_Line.
            labelBookmark.IconName = (labelBookmark.IconName == Fonts.IconFontEnum.Bookmark_Line) ? Fonts.IconFontEnum.BookmarkFill : Fonts.IconFontEnum.Bookmark_Line;
        }

    }
}
