// Stand-in for Acr.UserDialogs: alerts and confirmations go through the current page's
// DisplayAlert (the main page, or the top of its modal stack), so the phone answers them like
// any other dialog. The loading overlay shows nothing.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Clear,
        Gradient
    }

    public interface IUserDialogs
    {
        void Alert(string message, string title, string okText);
        Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText);
        void ShowLoading(string title, MaskType maskType);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new PageDialogs();

        // The dialogs go through the current page on the headless phone: nothing to set up.
        public static void Init(Android.App.Activity activity)
        {
        }
    }

    class PageDialogs : IUserDialogs
    {
        static Page CurrentPage
        {
            get
            {
                var mainPage = Application.Current.MainPage;
                return mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
            }
        }

        public void Alert(string message, string title, string okText)
        {
            Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, okText));
        }

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            return Device.InvokeOnMainThreadAsync(() => CurrentPage.DisplayAlert(title, message, okText, cancelText));
        }

        public void ShowLoading(string title, MaskType maskType)
        {
        }

        public void HideLoading()
        {
        }
    }
}
