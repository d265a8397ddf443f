/*
 * Code-behind for a transaction history page that swallows the hardware back button and, while
 * visible, forwards "Backwards" messages to its view model's back command.
 */
namespace AlneTra.Views.History;
using AlneTra.ViewModels.History;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

[Preserve(AllMembers = true)]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TransactionHistoryPage : ContentPage
{
    public TransactionHistoryPage()
    {
        InitializeComponent();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the back press, so the page is never popped here.
        return true;
    }

    protected override async void OnAppearing()
    {
        MessagingCenter.Subscribe<string>(this, "Backwards", sender =>
        {
            (BindingContext as TransactionHistoryViewModel).BackButtonCommand.Execute(this);
        });
        // Paired with the decrement in OnDisappearing to keep the shared count balanced.
        NApp.ModalCount++;
        await (BindingContext as TransactionHistoryViewModel).Init();
    }

    protected override void OnDisappearing()
    {
        MessagingCenter.Unsubscribe<string>(this, "Backwards");
        NApp.ModalCount--;
    }
}
