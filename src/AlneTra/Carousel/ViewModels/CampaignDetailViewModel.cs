/*
 * Backs the campaign detail screen. The shown Campaign is assigned from outside, and Description
 * raises its own change notification. ShowBranchesCommand sends the user to MerchantListPage,
 * filtered by that campaign's id, through an animated Shell navigation.
 */
using System;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using AlneTra.Resources;
using AlneTra.Carousel.Services;
using AlneTra.Models;
using AlneTra.Carousel.Views;
using AlneTra.Carousel.Controls;
using System.ComponentModel;
using Carousel.Models;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using AlneTra.ViewModels.Main;
using AlneTra.Views;
using AlneTra.Carousel.Models;

namespace AlneTra.Carousel.ViewModels
{
    public class CampaignDetailViewModel : BaseViewModel
    {
        private string description;
        public CampaignDetailViewModel()
        {
            ShowBranchesCommand = new Command(OnShowBranchesClicked);
        }

        public Command ShowBranchesCommand { get; }

        public string Mobile { get; set; }
        public string Password { get; set; }

        public CampaignShortResult Campaign { get; set; }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        async void OnShowBranchesClicked(object obj)
        {
            // Campaign must be set before the command runs, because its CampaignId is read to
            // build the route, for example "MerchantListPage?campaignId=12".
            await Shell.Current.GoToAsync($"{nameof(MerchantListPage)}?campaignId={Campaign.CampaignId}", true);
        }
    }
}
