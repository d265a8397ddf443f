/*
 * Drives the onboarding carousel. It builds three walkthrough slides, tracks the visible slide
 * index, and leaves onboarding either on Skip or on Next from the last slide. Next reads the item
 * count from the rotator passed as the command parameter and advances SelectedIndex until the last
 * slide, then hands off to MoveToNextPage. MoveToNextPage picks the login or registration route
 * and records that onboarding has been shown. The language command passes this view model to
 * NApp's language picker.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using AlneTra.Models.Onboarding;
using AlneTra.Services.Routing;
using AlneTra.Views.Onboarding;
using Splat;
using Syncfusion.SfRotator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ViewModels.Onboarding
{
    [Preserve(AllMembers = true)]
    public class OnBoardingAnimationViewModel : NebulaBaseViewModel
    {
        private ObservableCollection<Boarding> boardings;

        private bool isSkipButtonVisible = true;

        private readonly IRoutingService _navigationService;

        private int selectedIndex = 0;

        public OnBoardingAnimationViewModel(IRoutingService routingService = null)
        {
            _navigationService = routingService ?? Locator.Current.GetService<IRoutingService>();
            SkipCommand = new MvvmHelpers.Commands.AsyncCommand<object>(Skip);
            NextCommand = new MvvmHelpers.Commands.AsyncCommand<object>(Next);
            LanguageCommand = new MvvmHelpers.Commands.AsyncCommand(ChangeLanguage);

            Boardings = new ObservableCollection<Boarding>
            {
                new Boarding
                {
                    ImagePath = "boarding1.png",
                    RotatorItem = new WalkthroughItemPage(),
                    Header = "CAROUSEL",
                    Content = "Tüm ihtiyaçlarınız için tek uygulama!"
                },
                new Boarding
                {
                    ImagePath = "boarding2.png",
                    RotatorItem = new WalkthroughItemPage(),
                    Header = "CAROUSEL",
                    Content = "Tüm ihtiyaçlarınız için tek uygulama!"
                },
                new Boarding()
                {
                    ImagePath = "boarding3.png",
                    RotatorItem = new WalkthroughItemPage(),
                    Header = "CAROUSEL",
                    Content = "Tüm ihtiyaçlarınız için tek uygulama!"
                }
            };
            // Each slide page is bound to its own Boarding, so its header, content and image come
            // from that item.
            foreach (Boarding boarding in Boardings)
            {
                boarding.RotatorItem.BindingContext = boarding;
            }
        }

        public ObservableCollection<Boarding> Boardings
        {
            get => boardings; set
            {
                SetProperty(ref boardings, value);
            }
        }

        public bool IsSkipButtonVisible
        {
            get => isSkipButtonVisible;
            set
            {
                if (isSkipButtonVisible == value)
                {
                    return;
                }

                SetProperty(ref isSkipButtonVisible, value);
            }
        }

        public int SelectedIndex
        {
            get => selectedIndex;
            set => SetProperty(ref selectedIndex, value);
        }

        public ICommand SkipCommand { get; set; }

        public ICommand NextCommand { get; set; }

        public ICommand LanguageCommand { get; set; }

        /// <summary>
        /// Returns true when the index already sits on the last slide or beyond; otherwise it moves
        /// one slide forward and returns false. With 3 items, index 0 becomes 1 and 1 becomes 2,
        /// and at 2 the method returns true without changing the index. With 0 items the limit is
        /// -1, so it returns true at once.
        /// </summary>
        private bool ValidateAndUpdateSelectedIndex(int itemCount)
        {
            if (SelectedIndex >= itemCount - 1)
            {
                return true;
            }

            SelectedIndex++;
            return false;
        }

        private async Task Skip(object obj)
        {
            await MoveToNextPage();
        }

        private async Task Next(object obj)
        {
            // The command parameter must be an SfRotator whose ItemsSource is an enumerable of
            // reference-type items; any other parameter makes this line throw.
            int itemCount = ((IEnumerable<object>)(obj as SfRotator).ItemsSource).Count();

            if (ValidateAndUpdateSelectedIndex(itemCount))
            {
                await MoveToNextPage();
            }
        }

        private async Task ChangeLanguage()
        {
            await NApp.ShowChangeLanguageUI(this);
        }

        private async Task MoveToNextPage()
        {
            // Users who have already seen the registration popup go to login, and everyone else
            // sees the popup first.
            if (NApp.IsRegistrationPopupShown)
            {
                await Shell.Current.GoToAsync("///LoginPage");
            }
            else
            {
                await Shell.Current.GoToAsync("///RegistrationPopup");
            }
            // The flag is set only after the navigation await completes, so an exception in
            // GoToAsync leaves onboarding marked as not shown.
            NApp.IsOnboardingShown = true;
        }


    }
}
