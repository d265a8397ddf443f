/*
 * Shows one campaign's details from the app-wide campaign model and sets which controls are
 * visible according to the campaign type. The constructor computes the referral progress once and
 * binds a new DetailPageViewModel. OnAppearing subscribes to three messages and increments the
 * app's modal counter; OnDisappearing reverses both, so the two calls must stay paired.
 */
using NApp = AlneTra.App;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AlneTra.ViewModels.Detail;

namespace AlneTra.Views
{
	[Xamarin.Forms.Internals.Preserve(AllMembers = true)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailPage : ContentPage
	{
		/// <summary>
		/// Referral progress as a fraction capped at 1, for example 3 of 4 gives 0.75 and 6 of 4
		/// gives 1. It is set once here and animated on the progress bar in OnAppearing.
		/// </summary>
		double progress;

		public DetailPage()
		{
			InitializeComponent();
			ApplyBindings();
			var model = NApp.Models.CampaignModel;

			// Multiplying by 1.0 makes the division floating-point, so a partial ratio such as 3/4
			// is kept instead of being truncated.
			progress = System.Math.Min(1, model.ReferenceCount * 1.0 / model.TargetCount);
			var viewModel = new DetailPageViewModel();
			BindingContext = viewModel;

            if (model.MobileCampaignType == global::Carousel.Models.MobileCampaignType.Referral)
            {
                {
	                // A reached target shows the give-prize button, otherwise the referral section
	                // shows, never both.
	                if (progress >= 1)
	                {
		                viewModel.ChoosePrizeText = model.ChoosePrizeText;
                        btGivePrize.IsVisible = true;
                    }
                    else
                    {
                        stkReferral.IsVisible = true;
                    }
                }
            }
            else
            {
                if (model.IsLink)
                    btOpenLink.IsVisible = true;
            }

            if (!model.IsLink)
            {
                // For non-link campaigns a non-empty LinkUrl is appended to the description as
                // bracketed link text.
                if (viewModel.LinkUrl?.Length > 0)
                {
                    viewModel.Description = $"{viewModel.Description} [Link]({viewModel.LinkUrl})";
                }
			}

            Title = viewModel.Title;
            // Exactly one of the plain description and the expander is visible.
            contentDescription.IsVisible = !model.IsExpand;
            expander.IsVisible = model.IsExpand;

            btChoosePrize.IsVisible = model.MobileCampaignType == global::Carousel.Models.MobileCampaignType.CouponPrize && model.Prizes != null && model.Prizes.Count > 0;
            btGotoPedometer.IsVisible = model.MobileCampaignType == global::Carousel.Models.MobileCampaignType.Pedometer;
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so backward navigation runs through
			// the "Backwards" message and the view model's BackButtonCommand.
			return true;
		}

		protected override void OnAppearing()
		{
			MessagingCenter.Subscribe<string>(this, "Backwards", (sender) =>
			{
				(BindingContext as DetailPageViewModel).BackButtonCommand.Execute(this);
			});

			MessagingCenter.Subscribe<DetailPageViewModel>(this, "Expand", (sender) =>
			{
				// Scrolling runs on the main thread; Android scrolls to the content's height,
				// while other platforms wait 10 ms and then scroll the content element to its end.
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (Device.RuntimePlatform == Device.Android)
					{
						await ScrollView.ScrollToAsync(0, ScrollContent.Height, true);
					}
					else
					{
						await Task.Delay(10);
						await ScrollView.ScrollToAsync(ScrollContent, ScrollToPosition.End, true);
					}
				});
			}, null);

			MessagingCenter.Subscribe<DetailPageViewModel>(this, "Collapse", (sender) =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (Device.RuntimePlatform == Device.Android)
					{
						await ScrollView.ScrollToAsync(0, 0.0, true);
					}
					else
					{
						await Task.Delay(10);
						await ScrollView.ScrollToAsync(ScrollContent, ScrollToPosition.Start, true);
					}
				});
			}, null);

			NApp.ModalCount++;

            if (NApp.Models.CampaignModel.MobileCampaignType == global::Carousel.Models.MobileCampaignType.Referral)
            {
                progressBar.ProgressTo(progress, 500, Easing.Linear);
            }
        }

		protected override void OnDisappearing()
		{
			// Each unsubscribe must use the same message type and name as its subscribe, or the
			// handler stays registered.
			MessagingCenter.Unsubscribe<string>(this, "Backwards");
			MessagingCenter.Unsubscribe<DetailPageViewModel>(this, "Expand");
			MessagingCenter.Unsubscribe<DetailPageViewModel>(this, "Collapse");
			NApp.ModalCount--;
		}

	}
}
