/*
 * Base view model that shares one flow direction across all instances, attaches itself as binding
 * context to the element handed to it, and offers back, open-link and call commands. Setting
 * VisualElement records the page, so later FlowDirection changes are pushed to that page. The
 * static handlers behind the commands use the current Shell for navigation and prompts.
 */
namespace AlneTra.ViewModels
{
    using System.Runtime.CompilerServices;
    using AlneTra.Helpers;
    using AlneTra.Resources;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class NebulaBaseViewModel : MvvmHelpers.BaseViewModel, INebulaBaseViewModel
    {
        static NebulaBaseViewModel()
        {
            // Seeded once from the device's flow direction, before any instance of the type is
            // used.
            _flowDirection = Device.FlowDirection;
        }

        private static async void OpenUrlClicked(string url)
        {
            await Launcher.OpenAsync(url.StartsWith("http") ? url : "http://" + url);
        }

        private static async void OpenPhoneClicked(string phone)
        {
            // A blank number returns silently. Any exception from the prompt or the dialer is
            // swallowed, so a failed call attempt produces no error.
            try
            {
                if (string.IsNullOrWhiteSpace(phone))
                {
                    return;
                }

                if (await Shell.Current.DisplayAlert(AppResources.warningInfo, AppResources.warningCallQuestion, AppResources.warningAccept, AppResources.warningDecline))
                {
                    // no phone dialer on the iOS simulator
                    if (DeviceInfo.DeviceType == DeviceType.Virtual && DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        return;
                    }

                    PhoneDialer.Open(phone);
                }
            }
            catch
            {
                // ignore
            }
        }

        private static async void BackButtonClicked(object obj)
        {
            await Shell.Current.GoToAsync("..", true);
        }

        public LangResourceLoader Language => LangResourceLoader.Instance;

        /// <summary>
        /// Static, so setting FlowDirection through any instance changes the value every instance
        /// reads, but only that instance's page is updated at once.
        /// </summary>
        private static FlowDirection _flowDirection;

        public FlowDirection FlowDirection
        {
            get => _flowDirection;
            set
            {
                SetProperty(ref _flowDirection, value, onChanged: () =>
                {
                    if (_page != null)
                    {
                        _page.FlowDirection = _flowDirection;
                    }
                });
            }
        }

        private VisualElement _visualElement;
        private Page _page;

        public VisualElement VisualElement
        {
            get => _visualElement;
            set
            {
                // Null and the current element are ignored. A new element that is a Page is
                // remembered for flow-direction updates, and a non-Page element leaves any earlier
                // page in place. The binding context is set to this view model only if it is
                // empty, and the shared flow direction is then applied.
                if (_visualElement != value && value != null)
                {
                    SetProperty(ref _visualElement, value, onChanged: () =>
                    {
                        _visualElement = value;
                        if (_visualElement is Page p)
                        {
                            _page = p;
                        }

                        if (_visualElement.BindingContext == null)
                        {
                            _visualElement.BindingContext = this;
                        }

                        if (_page != null)
                        {
                            _page.FlowDirection = FlowDirection;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The initializers run per instance but point at static handlers, so the commands keep no
        /// reference to the view model.
        /// </summary>
        public virtual Command BackButtonCommand { get; set; } = new Command<object>(BackButtonClicked);

        public Command OpenUrlCommand { get; set; } = new Command<string>(OpenUrlClicked);

        public Command OpenPhoneCommand { get; set; } = new Command<string>(OpenPhoneClicked);

        public string NebulaLogo => Application.Current.Resources["NebulaLogo"]?.ToString();

        /// <summary>
        /// Reads the same NebulaLogo resource as NebulaLogo, and both yield null when the stored
        /// value is null.
        /// </summary>
        public string NebulaSplashLogo => Application.Current.Resources["NebulaLogo"]?.ToString();

        public static bool IsSignupEnabled => NApp.Configuration.IsSignupEnabled;
    }
}
