// Stand-in for Syncfusion.SfPopupLayout.XForms (namespace Syncfusion.XForms.PopupLayout): a popup
// shown over the current page. Showing it pushes a modal page holding the PopupView: the header
// and content made from their templates, then the footer template or, without one, Accept and
// Decline buttons that close it. Animation settings are kept only (the headless phone draws
// nothing).
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AnimationMode
    {
        SlideOnBottom
    }

    public enum AnimationEasing
    {
        SinIn
    }

    public class PopupView : ContentView
    {
        public string AcceptButtonText { get; set; } = "OK";
        public string DeclineButtonText { get; set; } = "Cancel";
        public bool ShowCloseButton { get; set; }
        public AnimationMode AnimationMode { get; set; }
        public AnimationEasing AnimationEasing { get; set; }
        public int AnimationDuration { get; set; }
        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        public DataTemplate FooterTemplate { get; set; }
    }

    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnIsOpenChanged((bool)n));

        PopupLayoutPage page;

        public PopupView PopupView { get; } = new PopupView();

        public bool ClosePopupOnBackButtonPressed { get; set; } = true;

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public void Show(bool isFullScreen = false)
        {
            IsOpen = true;
        }

        void OnIsOpenChanged(bool open)
        {
            var navigation = Application.Current.MainPage.Navigation;
            if (open)
            {
                var popup = new StackLayout();
                if (PopupView.HeaderTemplate != null)
                    popup.Children.Add((View)PopupView.HeaderTemplate.CreateContent());
                if (PopupView.ContentTemplate != null)
                    popup.Children.Add((View)PopupView.ContentTemplate.CreateContent());
                if (PopupView.FooterTemplate != null)
                {
                    popup.Children.Add((View)PopupView.FooterTemplate.CreateContent());
                }
                else
                {
                    var accept = new Button { Text = PopupView.AcceptButtonText };
                    accept.Clicked += (s, e) => IsOpen = false;
                    var decline = new Button { Text = PopupView.DeclineButtonText };
                    decline.Clicked += (s, e) => IsOpen = false;
                    popup.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { accept, decline } });
                }
                PopupView.Content = popup;
                page = new PopupLayoutPage(this) { Content = PopupView };
                navigation.PushModalAsync(page);
            }
            else if (page != null)
            {
                var shown = page;
                page = null;
                // The views made from the templates leave the popup, so a template that hands
                // back the same view can place it again next time.
                (PopupView.Content as StackLayout)?.Children.Clear();
                shown.Content = null;
                if (navigation.ModalStack.LastOrDefault() == shown)
                    navigation.PopModalAsync();
            }
        }

        class PopupLayoutPage : ContentPage
        {
            readonly SfPopupLayout owner;

            public PopupLayoutPage(SfPopupLayout owner)
            {
                this.owner = owner;
            }

            protected override bool OnBackButtonPressed()
            {
                if (owner.ClosePopupOnBackButtonPressed)
                    owner.IsOpen = false;
                return true;
            }
        }
    }
}
