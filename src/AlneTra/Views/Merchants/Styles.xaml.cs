using AlneTra.Controls;
using AlneTra.Converters;
using Syncfusion.ListView.XForms;
using Syncfusion.SfRating.XForms;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using System.CodeDom.Compiler;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Merchants {
    public partial class Styles : global::Xamarin.Forms.ResourceDictionary {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (Xamarin.Forms.Internals.ResourceLoader.IsEnabled) {
                var resourceLoadingQuery = new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
                resourceLoadingQuery.AssemblyName = typeof(Styles).GetTypeInfo().Assembly.GetName();
                resourceLoadingQuery.ResourcePath = "Views/Merchants/Styles.xaml";
                resourceLoadingQuery.Instance = this;
                if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery)) {
                    __InitComponentRuntime();
                    return;
                }
            }
            if (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null && Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(GetType()) != null) {
                __InitComponentRuntime();
                return;
            }

            var orangeyYellow = new Color(0.9882352948188782, 0.7372549176216125, 0.05882352963089943, 1d);
            var transparent = Color.Transparent;
            var link = new Color(0.33725491166114807, 0.48627451062202454, 0.843137264251709, 1d);
            var steel = new Color(0.47058823704719543, 0.5137255191802979, 0.5882353186607361, 1d);
            var dynamicResourceToColorConverter = new DynamicResourceToColorConverter();

            Add("OrangeyYellow", orangeyYellow);
            Add("Transparent", transparent);
            Add("Link", link);
            Add("Steel", steel);
            Add("Cart", "\uE708");
            Add("Bell", "\uE700");
            Add("Filter", "\uE702");
            Add("Sort", "\uE70A");
            Add("BurgerMenu", "\uE72E");
            Add("Back", "\uE709");
            Add("Search", "\uE705");
            Add("Bookmark", "\uE734");
            Add("Favourite", "\uE701");
            Add("Share", "\uE704");
            Add("ArrowRight", "\uE728");
            Add("DynamicResourceToColorConverter", dynamicResourceToColorConverter);

            var contentPageStyle = new Style(typeof(ContentPage));
            var pageBackground = new DynamicResource(Device.Idiom == TargetIdiom.Desktop ? "Gray-100" : "Gray-White");
            contentPageStyle.Setters.Add(new Setter {
                Property = VisualElement.BackgroundColorProperty,
                Value = ((IValueConverter)dynamicResourceToColorConverter).Convert(pageBackground, typeof(Color), null, CultureInfo.CurrentUICulture)
            });
            Add("ContentPageStyle", contentPageStyle);

            var titleViewStyle = new Style(typeof(TitleView));
            titleViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            Add(titleViewStyle);

            var fontIcons = Application.Current.Resources["FontIcons"];

            var iconButtonStyle = new Style(typeof(SfButton));
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") });
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = transparent });
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = fontIcons });
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 18d });
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            iconButtonStyle.Setters.Add(new Setter { Property = SfButton.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            iconButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            iconButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            iconButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            iconButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d });
            Add("IconButtonStyle", iconButtonStyle);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-700") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "Montserrat-Regular" });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 14d });
            labelStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1d });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            Add("LabelStyle", labelStyle);

            var listViewStyle = new Style(typeof(SfListView));
            listViewStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            listViewStyle.Setters.Add(new Setter { Property = SfListView.FocusBorderThicknessProperty, Value = new Thickness(0d) });
            listViewStyle.Setters.Add(new Setter { Property = SfListView.SelectionBackgroundColorProperty, Value = Color.Transparent });
            listViewStyle.Setters.Add(new Setter { Property = SfListView.IsScrollBarVisibleProperty, Value = false });
            listViewStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            Add("SfListViewStyle", listViewStyle);

            var catalogDefaultHeaderTemplate = LoadDataTemplate();
            Add("CatalogDefaultHeaderTemplate", catalogDefaultHeaderTemplate);

            var sfButtonStyle = new Style(typeof(SfButton));
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-700") });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = "Montserrat-Regular" });
            sfButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 16d });
            Add("SfButtonStyle", sfButtonStyle);

            var merchantImageMenuButton = new Style(typeof(SfButton));
            merchantImageMenuButton.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Red });
            merchantImageMenuButton.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-700") });
            merchantImageMenuButton.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = "Montserrat-Regular" });
            merchantImageMenuButton.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 16d });
            Add("MerchantImageMenuButton", merchantImageMenuButton);

            var optionButtonLabelStyle = new Style(typeof(Label));
            optionButtonLabelStyle.BasedOn = labelStyle;
            optionButtonLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            optionButtonLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            Add("OptionButtonLabelStyle", optionButtonLabelStyle);

            var ratingSettings = new SfRatingSettings();
            ratingSettings.RatedFill = orangeyYellow;
            ratingSettings.RatedStroke = orangeyYellow;
            Add("RatingSettings", ratingSettings);

            var ratingStyle = new Style(typeof(SfRating));
            ratingStyle.Setters.Add(new Setter { Property = SfRating.ItemCountProperty, Value = 5 });
            ratingStyle.Setters.Add(new Setter { Property = SfRating.ReadOnlyProperty, Value = true });
            ratingStyle.Setters.Add(new Setter { Property = SfRating.ItemSizeProperty, Value = 14 });
            ratingStyle.Setters.Add(new Setter { Property = SfRating.ItemSpacingProperty, Value = 0 });
            ratingStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            ratingStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            Add("SfRatingStyle", ratingStyle);

            var favouriteButtonStyle = new Style(typeof(Button));
            favouriteButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            favouriteButtonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = fontIcons });
            favouriteButtonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 16d });
            favouriteButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 32d });
            favouriteButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            favouriteButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            favouriteButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 32d });
            Add("FavouriteButtonStyle", favouriteButtonStyle);

            var navigationBarButtonStyle = new Style(typeof(SfButton));
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 18d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            navigationBarButtonStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = fontIcons });
            Add("NavigationBarButtonStyle", navigationBarButtonStyle);

            var bookmarkIconStyle = new Style(typeof(SfButton));
            bookmarkIconStyle.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") });
            bookmarkIconStyle.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 16d });
            bookmarkIconStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            bookmarkIconStyle.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            bookmarkIconStyle.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            bookmarkIconStyle.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = fontIcons });
            Add("BookmarkIconStyle", bookmarkIconStyle);

            var borderStyle = new Style(typeof(SfBorder));
            borderStyle.Setters.Add(new Setter { Property = SfBorder.BackgroundColorProperty, Value = new DynamicResource("Gray-White") });
            borderStyle.Setters.Add(new Setter { Property = SfBorder.BorderColorProperty, Value = Color.Transparent });
            borderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(25d) });
            borderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            Add("SfBorderStyle", borderStyle);

            var profileBorderStyle = new Style(typeof(SfBorder));
            profileBorderStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            profileBorderStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            profileBorderStyle.Setters.Add(new Setter { Property = SfBorder.BorderWidthProperty, Value = 0d });
            profileBorderStyle.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(24d) });
            Add("ProfileBorderStyle", profileBorderStyle);

            var searchEntryStyle = new Style(typeof(BorderlessEntry));
            searchEntryStyle.Setters.Add(new Setter { Property = Entry.PlaceholderColorProperty, Value = new DynamicResource("Gray-700") });
            searchEntryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            searchEntryStyle.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = new DynamicResource("Gray-900") });
            searchEntryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = 16d });
            searchEntryStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            searchEntryStyle.Setters.Add(new Setter { Property = Entry.ReturnTypeProperty, Value = ReturnType.Done });
            Add("SearchEntryStyle", searchEntryStyle);

            var separatorStyle = new Style(typeof(BoxView));
            separatorStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
            separatorStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = new DynamicResource("Gray-200") });
            Add("SeparatorStyle", separatorStyle);

            var navigationBarButton = new Style(typeof(SfButton));
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.TextColorProperty, Value = new DynamicResource("Gray-600") });
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 18d });
            navigationBarButton.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 38d });
            navigationBarButton.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 38d });
            navigationBarButton.Setters.Add(new Setter { Property = SfBorder.CornerRadiusProperty, Value = new Thickness(4d) });
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.PaddingProperty, Value = new Thickness(0d) });
            navigationBarButton.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            navigationBarButton.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Fill });
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = Color.Transparent });
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.BorderWidthProperty, Value = 0d });
            navigationBarButton.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = fontIcons });
            Add("NavigationBarButton", navigationBarButton);

            var headerLabelStyle = new Style(typeof(Label));
            headerLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("Gray-800") });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new DynamicResource("Montserrat-SemiBold") });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.LineHeightProperty, Value = Device.RuntimePlatform == Device.Android ? 1.5 : -1d });
            Add("HeaderLabelStyle", headerLabelStyle);

            var favouriteButton = new Style(typeof(SfButton));
            favouriteButton.Setters.Add(new Setter { Property = SfButton.BackgroundColorProperty, Value = new DynamicResource("Transparent") });
            favouriteButton.Setters.Add(new Setter { Property = SfButton.FontFamilyProperty, Value = fontIcons });
            favouriteButton.Setters.Add(new Setter { Property = SfButton.FontSizeProperty, Value = 18d });
            favouriteButton.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            favouriteButton.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start });
            Add("FavouriteButton", favouriteButton);
        }

        /// <summary>
        /// Reached only when a resource loader or XAML file provider supplies markup for this
        /// dictionary at run time; the markup then replaces the styles built above.
        /// </summary>
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Styles));
        }
    }
}
