/*
 * Drives a page that plays an animation with a message and then leaves on its own. After playback
 * the command waits and checks the page is still active. It then goes home or back to the root of
 * the current Shell route, depending on IsModal.
 */
using AlneTra.ZalteVan.Controls;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class AnimationPageViewModel : BaseViewModel
	{
		private string description;
		int delay;
		private bool isModal;

		public AnimationPageViewModel()
		{
			Title = "AnimationPage";
			PlaybackFinishedCommand = new Command((async() =>
			{
				// Waits at least 5 seconds: Delay 3 gives Max(5000, 3000) = 5000 ms, and Delay 8
				// gives 8000 ms.
				await Task.Delay(System.Math.Max(5000, Delay * 1000));
				// Skips navigation if the page stopped being active during the wait.
				if (!IsActive)
					return;
				if (!IsModal)
					await NApp.GoHomePage();
				else
				{
					// Takes the first segment of the Shell location, so "//main/page" gives "main"
					// and navigation goes to "//main".
					string currentRoute = Shell.Current.CurrentState.Location.OriginalString.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
					await Shell.Current.GoToAsync($"//{currentRoute}");
				}
			}));
		}

		public ICommand PlaybackFinishedCommand { get; }

		public bool IsModal { get { return isModal; } set { isModal = value; OnPropertyChanged("isModal"); } }
		public bool IsNotModal { get { return !isModal; } }
		public bool IsActive { get; set; }

		public string Description { get { return description; } set { description = value; OnPropertyChanged("Description"); } }
		
		public int Delay { get { return delay; } set { delay = value; OnPropertyChanged("Description"); } }


		/// <summary>
		/// Non-modal pages go home; modal pages return to the root of the current route.
		/// </summary>
		public override Command BackButtonCommand { get; set; } = new Command<object>(async (parameter) =>
		 {
			 var vm = (parameter as TitleView).BindingContext as AnimationPageViewModel;
			 if (vm.IsModal)
				 await Shell.Current.GoToAsync($"//{Shell.Current.CurrentState.Location.OriginalString.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries)[0]}");
			 else
				 await NApp.GoHomePage();
		 });
	}


}
