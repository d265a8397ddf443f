using Carousel.Models;
using System.Collections.ObjectModel;

namespace AlneTra.Carousel.ViewModels
{
    /// <summary>
    /// Holds the customer's notifications; the phone and link commands come from the base.
    /// </summary>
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
                OnPropertyChanged(nameof(Notifications));
            }
        }
    }
}
