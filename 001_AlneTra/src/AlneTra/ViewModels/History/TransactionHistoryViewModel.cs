using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AlneTra.Models.History;
using AlneTra.ViewModels.Login;
using AlneTra.Carousel.Services;

namespace AlneTra.ViewModels.History
{
    /// <summary>
    /// Keeps every member through linking, so bindings that reach members only by name still
    /// resolve.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TransactionHistoryViewModel : NebulaBaseViewModel
    {
        public ObservableCollection<Transactions> TransactionDetails { get; set; }

        public Command BackButtonCommand { get; set; }
        public Command ItemSelectedCommand { get; set; }
        public TransactionHistoryViewModel()
        {
            Random r = new Random(123456789);
            // Fixed sample entries. Dates are relative to DateTime.Now, so the entries always
            // appear 11, 23, 40 and 50 days old.
            TransactionDetails = new ObservableCollection<Transactions>()
            {
                new Transactions
                {
                  // TransactionAmount is a display string that already carries its sign and unit.
                  // IsCredited holds the direction separately, so keep the two consistent.
                  CustomerName="ENGLISH HOME", TransactionDescription="Alışveriş",Image = App.NebulaBaseImageUrl+"EnglishHome.jpg",TransactionAmount = "+ 120.13₺", Date = DateTime.Now.AddDays(-11),IsCredited=true
                },
                new Transactions
                {
                  CustomerName="Carousel AVM", TransactionDescription="Okula Dönüş Kampanyası Ödülü",Image = App.NebulaBaseImageUrl+"AVM.jpg",TransactionAmount = "+ 5₺", Date = DateTime.Now.AddDays(-23),IsCredited=true
                },
                new Transactions
                {
                  CustomerName="YVES ROCHER", TransactionDescription="Bonus Harcama",Image = App.NebulaBaseImageUrl+"YVEs.jpg",TransactionAmount = "- 5₺", Date = DateTime.Now.AddDays(-40),IsCredited=false
                },
                new Transactions
                {
                  CustomerName="BURGER KING", TransactionDescription="Hediye Menü Kullanımı",Image = App.NebulaBaseImageUrl+"BURGERKING.jpg",TransactionAmount = "- 2 Menü", Date = DateTime.Now.AddDays(-50),IsCredited=false
                }
            };

            ItemSelectedCommand = new Command(ItemSelected);
            BackButtonCommand = new Command(BackButtonClicked);
        }
        void ItemSelected(object selectedItem)
        {
        }
        private void BackButtonClicked(object obj)
        {
            // Pops the modal stack, so this page must have been pushed modally.
            Shell.Current.Navigation.PopModalAsync();

        }
    }
}
