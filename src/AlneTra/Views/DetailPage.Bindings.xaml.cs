/*
 * Connects the detail page's controls to view-model properties and commands by binding path. The
 * paths resolve against whatever BindingContext the page or control holds at runtime. Because the
 * paths come from nameof on DetailPageViewModel, renaming a property there updates them at compile
 * time.
 */
using AlneTra.ViewModels.Detail;

using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Buttons;


using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

#nullable enable
namespace AlneTra.Views
{
    public partial class DetailPage : ContentPage
    {
        /// <summary>
        /// Uses the named XAML fields, so it must run after InitializeComponent has created them.
        /// </summary>
        private void ApplyBindings()
        {
            backButton.SetBinding(SfButton.CommandProperty, nameof(DetailPageViewModel.BackButtonCommand));
            // Bound on the page itself, so the page title follows the view model.
            this.SetBinding(TitleProperty, nameof(DetailPageViewModel.Title));
            Rotator.SetBinding(SfRotator.ItemsSourceProperty, nameof(DetailPageViewModel.ImageCollection));
            mdSubtitle.SetBinding(MdView.MdView.MarkdownProperty, nameof(DetailPageViewModel.Subtitle));
            markdown.SetBinding(MdView.MdView.MarkdownProperty, nameof(DetailPageViewModel.Description));

            // Four buttons share ActionButtonText for their label but each runs its own command;
            // btGivePrize uses ChoosePrizeText instead.
            btOpenLink.SetBinding(Button.TextProperty, nameof(DetailPageViewModel.ActionButtonText));
            btOpenLink.SetBinding(Button.CommandProperty, nameof(DetailPageViewModel.OpenLinkCommand));

            btChoosePrize.SetBinding(Button.TextProperty, nameof(DetailPageViewModel.ActionButtonText));
            btChoosePrize.SetBinding(Button.CommandProperty, nameof(DetailPageViewModel.ChoosePrizeCommand));

            btGotoPedometer.SetBinding(Button.TextProperty, nameof(DetailPageViewModel.ActionButtonText));
            btGotoPedometer.SetBinding(Button.CommandProperty, nameof(DetailPageViewModel.PedometerCommand));

            btGivePrize.SetBinding(Button.TextProperty, nameof(DetailPageViewModel.ChoosePrizeText));
            btGivePrize.SetBinding(Button.CommandProperty, nameof(DetailPageViewModel.GivePrizeCommand));

            btAddReferral.SetBinding(Button.TextProperty, nameof(DetailPageViewModel.ActionButtonText));
            btAddReferral.SetBinding(Button.CommandProperty, nameof(DetailPageViewModel.ReferralCommand));

            expander.SetBinding(Expander.CommandProperty, nameof(DetailPageViewModel.ExpandedCommand));
        }
    }
}
