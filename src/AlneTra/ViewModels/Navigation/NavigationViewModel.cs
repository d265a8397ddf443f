/*
 * Backs a navigation list whose item taps open a campaign details page and whose share action
 * shows a fixed alert. NavigationList maps to the navigationList key under data-contract
 * serialization, and both commands are built lazily on first access.
 */
namespace AlneTra.ViewModels.Navigation
{
    using System.Collections.ObjectModel;
    using System.Runtime.Serialization;


    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    [DataContract]
    public class NavigationViewModel
    {
        private Command<object> itemTappedCommand;

        private Command<object> shareCommand;

        public NavigationViewModel()
        {
        }

        public Command<object> ItemTappedCommand
        {
            get
            {
                // Created on first read and reused afterwards, so every binding gets the same
                // command instance.
                return this.itemTappedCommand ?? (this.itemTappedCommand = new Command<object>(this.NavigateToNextPage));
            }
        }

        public Command<object> ShareCommand
        {
            get
            {
                return this.shareCommand ?? (this.shareCommand = new Command<object>(this.ShareThis));
            }
        }

        [DataMember(Name = "navigationList")]
        public ObservableCollection<NavigationModel> NavigationList { get; set; }

        private async void NavigateToNextPage(object selectedItem)
        {
            Shell.Current.IsBusy = true;
            var state = Shell.Current.CurrentState;

            // The route is relative to the current Shell location, so campaignDetails is appended
            // to wherever the user is. IsBusy is raised only for the duration of the navigation.
            await Shell.Current.GoToAsync($"{state.Location}/campaignDetails");
            Shell.Current.IsBusy = false;
        }

        private async void ShareThis(object selectedItem)
        {
            await Shell.Current.DisplayAlert("Alert", "You have been alerted", "OK");
        }
    }
}
