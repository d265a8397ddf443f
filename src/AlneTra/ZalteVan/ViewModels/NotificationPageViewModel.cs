/*
 * Holds the notification messages shown on the notifications tab, as a bindable collection that is
 * replaced as a whole.
 */
using ObriLix.Models;
using AlneTra.ZalteVan.Views;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class NotificationPageViewModel : BaseViewModel
	{
		private ObservableCollection<MessageLogModel> notifications = new ObservableCollection<MessageLogModel>();
		

		public NotificationPageViewModel()
		{
			Title = Resources.AppResources.TabNotifications;			
		}
		
		public ObservableCollection<MessageLogModel> Notifications
		{
			get => notifications;
			set
			{
				notifications = value;
				// This fires only when the whole collection is replaced. ObservableCollection
				// reports additions to the existing collection itself.
				OnPropertyChanged(nameof(Notifications));
			}
		}
		
		public ICommand ItemTappedCommand { get; }

		async void TappedCommandMethod(object obj)
		{

			var data = (obj as MerchantShortResult);
			await Shell.Current.GoToAsync($"{nameof(MerchantMapPage)}?merchantId={data.Id}");
		}
	}
}
