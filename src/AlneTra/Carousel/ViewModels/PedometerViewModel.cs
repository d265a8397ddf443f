using Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Resources;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace AlneTra.Carousel.ViewModels
{
    /// <summary>
    /// Step goal of a pedometer campaign. PedometerPage counts the steps and fills the progress;
    /// the finish button saves them, and once a completed goal is saved the win button claims the
    /// campaign's prize.
    /// </summary>
    public class PedometerViewModel : BaseViewModel
    {
        int current;
        int percentage;
        string totalText;
        bool hasSteps;
        bool isCompleted;
        bool isWinner;

        public PedometerViewModel()
        {
            SaveStepsCommand = new Command(OnSaveSteps);
            ChoosePrizeCommand = new Command(OnChoosePrize);
        }

        public CampaignShortResult Campaign { get; set; }
        public string Description { get; set; }
        public int Total { get; set; }
        public int IgnoredRange { get; set; }
        public bool IgnoreLocation { get; set; }
        public bool InPoligon { get; set; }
        public double Distance { get; set; }
        public List<Position> Positions { get; set; }

        public string TotalText { get => totalText; set => SetProperty(ref totalText, value); }
        public int Current { get => current; set => SetProperty(ref current, value); }
        public int Percentage { get => percentage; set => SetProperty(ref percentage, value); }
        public bool HasSteps { get => hasSteps; set => SetProperty(ref hasSteps, value); }
        public bool IsCompleted { get => isCompleted; set => SetProperty(ref isCompleted, value); }
        public bool IsWinner { get => isWinner; set => SetProperty(ref isWinner, value); }

        public ICommand SaveStepsCommand { get; }
        public ICommand ChoosePrizeCommand { get; }

        /// <summary>
        /// Sends the counted steps (at most the goal) to the server. A save after the goal was
        /// reached makes the customer a winner.
        /// </summary>
        async void OnSaveSteps()
        {
            var result = await CarouselServices.UpdatePedometerStats(new UpdatePedometerStatsCriteria
            {
                CampaignId = Campaign.CampaignId,
                StepCount = Current
            });

            if (!result.IsSuccess)
            {
                await Shell.Current.DisplayAlert(AppResources.warningError, result.Message, AppResources.warningAccept);
                return;
            }

            IsWinner = IsCompleted;
            await Shell.Current.DisplayAlert(AppResources.warningInfo, result.Message, AppResources.warningAccept);
        }

        /// <summary>
        /// Claims the campaign's prize (PrizeId 0: the server's default), as the referral reward
        /// does; the prize list would only lead back to the campaign, as its prizes are not coupons.
        /// </summary>
        async void OnChoosePrize()
        {
            var result = await CarouselServices.GiveCampaignPrize(new GiveCampaignPrizeInput()
            {
                CampaignId = Campaign.CampaignId,
                PrizeId = 0,
                CustomerId = CarouselServices.Fields.CustomerId,
            });
            if (!result.IsSuccess)
            {
                await Shell.Current.DisplayAlert("", result.Message, AppResources.Ok);
                return;
            }
            if (await Shell.Current.DisplayAlert("", result.Message, "Cüzdanıma Git", AppResources.Ok))
                await Shell.Current.GoToAsync("//main/settings/");
        }
    }
}
