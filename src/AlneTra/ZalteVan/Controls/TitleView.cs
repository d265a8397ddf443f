using AlneTra.Controls;
using AlneTra.Fonts;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.Controls
{
    /// <summary>
    /// Header of the pages that hide the shell's navigation bar: a back icon and the title. The
    /// icon runs the BackButtonCommand of the binding context and passes this view as the
    /// parameter, so a view model can read its own page's state from it.
    /// </summary>
    public class TitleView : ContentView
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(TitleView), default(string));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public TitleView()
        {
            var backButton = new IconLabel
            {
                StyleId = "backButton",
                IconName = IconFontEnum.AzBack,
                FontSize = 20,
                WidthRequest = 40,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var backTap = new TapGestureRecognizer { CommandParameter = this };
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackButtonCommand");
            backButton.GestureRecognizers.Add(backTap);

            var titleLabel = new Label
            {
                FontFamily = "AzFontMedium",
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            titleLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryTextColor");
            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var bar = new Grid { ColumnSpacing = 10, Padding = new Thickness(10, 0) };
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bar.Children.Add(backButton, 0, 0);
            bar.Children.Add(titleLabel, 1, 0);
            Content = bar;
        }
    }
}
