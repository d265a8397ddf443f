/*
 * Backs the page that plays an animation with a message after a successful action. When playback
 * finishes, the page waits at least five seconds, or Delay seconds if that is longer. It then
 * leaves, unless IsActive has been cleared in the meantime. IsModal decides how it leaves: a modal
 * page pops the navigation stack to its root, and a non-modal one goes to the home page. The back
 * button uses the same two exits.
 */
using Carousel.Models;
using AlneTra.Carousel.Controls;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class AnimationPageViewModel : BaseViewModel
    {
        public ICommand PlaybackFinishedCommand { get; }
        private string description;
        private int delay;
        private bool isModal;

        public bool IsModal
        {
            get => isModal;
            set
            {
                isModal = value;
                OnPropertyChanged("isModal");
            }
        }

        public bool IsNotModal => !isModal;
        /// <summary>
        /// IsActive is checked after the wait. Clearing it while the delay runs stops the automatic
        /// navigation from happening once the wait ends.
        /// </summary>
        public bool IsActive { get; set; }

        public string Description
        {
            get => description;
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        public int Delay
        {
            get => delay;
            set
            {
                delay = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// An instance property initializer cannot reference this. The command therefore finds its
        /// view model through the TitleView passed as the parameter, using that view's
        /// BindingContext.
        /// </summary>
        public override Command BackButtonCommand { get; set; } = new Command<object>(async (parameter) =>
        {
            var titleView = (parameter as TitleView).BindingContext;

            var vm = (titleView as AnimationPageViewModel);

            if (vm.IsModal)
            {
                await Xamarin.Forms.Shell.Current.Navigation.PopToRootAsync(false);
            }
            else
            {
                await NApp.GoHomePage();
            }
        });

        public AnimationPageViewModel()
        {
            Title = "AnimationPage";

            PlaybackFinishedCommand = new Command(async () =>
            {
                // Delay is in seconds, with a floor of 5000 ms. For example, Delay 3 gives
                // Math.Max(5000, 3000) = 5000 ms, and Delay 8 gives 8000 ms.
                await Task.Delay(Math.Max(5000, Delay * 1000));

                if (!IsActive)
                {
                    return;
                }

                if (!IsModal)
                {
                    await NApp.GoHomePage();
                }
                else
                {
                    await Xamarin.Forms.Shell.Current.Navigation.PopToRootAsync(false);
                }
            });
        }
    }
}
