/*
 * Exposes one campaign for the detail page and opens the merchant list filtered by that campaign's
 * Id, with an animated transition.
 */
using System;
using Xamarin.Forms;
using AlneTra.ZalteVan.Services;
using AlneTra.ZalteVan.Views;
using ObriLix.Models;

namespace AlneTra.ZalteVan.ViewModels
{
    public class CampaignDetailViewModel : BaseViewModel
    {
		string description;
        
        public CampaignDetailViewModel()
        {
			
			ShowBranchesCommand = new Command(OnShowBranchesClicked);

		}


		public Command ShowBranchesCommand { get; }

		public string Mobile { get; set; }
        public string Password { get; set; }
		/// <summary>
		/// Must be set before ShowBranchesCommand runs, because the navigation reads
		/// Campaign.CampaignId.
		/// </summary>
		public CampaignShortResult Campaign { get; set; }
		
		public string Description { get { return description; } set { description = value; OnPropertyChanged("Description"); } }

		async void OnShowBranchesClicked(object obj)
		{
			await Shell.Current.GoToAsync($"{nameof(MerchantListPage)}?campaignId={Campaign.CampaignId}", true);
		}
	}

}
