/*
 * Loads the signed-in card's recent transactions from CarouselServices and turns each one into a
 * display row in TransactionDetails. The back command closes the page by popping the modal stack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Carousel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using AlneTra.Models.History;
using AlneTra.ViewModels.Login;
using AlneTra.Carousel.Services;
using AlneTra.Resources;

namespace AlneTra.ViewModels.History
{
    [Preserve(AllMembers = true)]
    public class TransactionHistoryViewModel : NebulaBaseViewModel
    {
        public ObservableCollection<Transactions> TransactionDetails { get; set; }

        public Command BackButtonCommand { get; set; }
        public Command ItemSelectedCommand { get; set; }
        public TransactionHistoryViewModel()
        {
            TransactionDetails = new ObservableCollection<Transactions>();

            ItemSelectedCommand = new Command(ItemSelected);
            BackButtonCommand = new Command(BackButtonClicked);
        }

        /// <summary>
        /// The signed-in customer's transactions of the last three months, as the server orders
        /// them. An earning shows its purchase and the bonus it gave, a spending the bonus spent.
        /// </summary>
        public async Task Init()
        {
            // The window runs from three months before now up to now, by the local clock, and the
            // request asks for voided transactions to be omitted.
            var res = await CarouselServices.GetTransactions(new TransactionLogListCriteria { StartDate = DateTime.Now.AddMonths(-3), EndDate = DateTime.Now, CardNo = CarouselServices.Fields.CardNo, OmitVoidTransactions = true });
            // A null or failed reply shows the server message, or a fallback text when there is
            // none, and adds no rows.
            if (res == null || !res.IsSuccess)
            {
                await Shell.Current.DisplayAlert(AppResources.warningError, res?.Message ?? AppResources.warningBonusError, AppResources.warningAccept);
                return;
            }
            // Rows are appended, so calling Init again adds to the rows already there. A positive
            // CBAmount marks an earning: Amount 120.5 with CBAmount 6 gives "+ 120.50₺ (+6.00
            // unit)". Any other amount gives "- Amount unit". Numbers use the current culture's
            // decimal separator. A date in any format other than the two listed throws
            // FormatException.
            foreach (var t in res.Result ?? new List<TransactionLogListResult>())
                TransactionDetails.Add(new Transactions
                {
                    CustomerName = t.MerchantName, TransactionDescription = t.TransactionName, IsCredited = t.CBAmount > 0,
                    TransactionAmount = t.CBAmount > 0 ? $"+ {t.Amount:0.00}₺ (+{t.CBAmount:0.00} {CarouselServices.Fields.SlotUnit})" : $"- {t.Amount:0.00} {CarouselServices.Fields.SlotUnit}",
                    Date = DateTime.ParseExact(t.TransactionDate, new[] { "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None)
                });
        }

        void ItemSelected(object selectedItem)
        {
        }
        private void BackButtonClicked(object obj)
        {
            Shell.Current.Navigation.PopModalAsync();

        }
    }
}
