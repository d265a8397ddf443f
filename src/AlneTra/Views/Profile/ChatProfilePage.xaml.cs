/*
 * Profile page that swallows the hardware back button and, while visible, forwards any "Backwards"
 * string message to its view model's back command. Appearing and disappearing pair up a message
 * subscription and a shared modal counter.
 */
using AlneTra.Utility;
using AlneTra.ViewModels.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views.Profile
{
    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatProfilePage : ContentPage
    {
        public ChatProfilePage()
        {
            InitializeComponent();
            ProfileImage.Source = "pp.jpg";

        }
        protected override bool OnBackButtonPressed()
        {
            // Consumes the press so the platform never pops this page directly.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            TrackingManager.TrackPage($"Page{GetType().Name}");
            // Requires BindingContext to be a ChatProfileViewModel.
            MessagingCenter.Subscribe<string>(this, "Backwards", (sender) =>
            {
                (BindingContext as ChatProfileViewModel).BackButtonCommand.Execute(this);
            });
            NApp.ModalCount++;
        }
        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<string>(this, "Backwards");
            NApp.ModalCount--;

        }
    }
}
