/*
 * Builds the data for a bonus card history screen. Init fills Lines with label/value pairs taken
 * from the shared ZalteVanServices.Fields, then requests the card's transactions for the last
 * three months with OmitVoidTransactions set. Each returned record becomes a History row with a
 * running number, parsed date, padded batch/STAN text and a formatted amount line. A failed or
 * missing response shows an alert instead. History raises change notifications only for its
 * Animation and IsExpanded properties.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ObriLix.Models;
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using AlneTra.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ZalteVan.ViewModels
{
    /// <summary>
    /// Preserve with AllMembers keeps every member when the linker trims the app, so bindings that
    /// reach them only by reflection still find them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class TransactionPageViewModel : BaseViewModel
    {
        public List<LabelTextViewModel> Lines { get; set; } = new List<LabelTextViewModel>();

        public System.Collections.ObjectModel.ObservableCollection<History> Transactions { get; set; } = new System.Collections.ObjectModel.ObservableCollection<History>();

        public TransactionPageViewModel()
        {
            Title = AppResources.TabBonusPage;
        }

        /// <summary>
        /// Both collections are cleared first, so calling Init again replaces rather than appends
        /// rows; nothing fills them until this runs.
        /// </summary>
        public async Task Init()
        {
            Lines.Clear();
            Lines.Add(new LabelTextViewModel(AppResources.TabBonusPageName, ZalteVanServices.Fields.FullName));
            Lines.Add(new LabelTextViewModel(AppResources.lblCardNo, $"{ZalteVanServices.Fields.CardNo}"));
            Lines.Add(new LabelTextViewModel(AppResources.TabBonusPageBonusTotal, ZalteVanServices.Fields.TotalText));
            Lines.Add(new LabelTextViewModel(AppResources.TabBonusPageBonusSpent, ZalteVanServices.Fields.SpentText));
            Lines.Add(new LabelTextViewModel(AppResources.TabBonusPageBonusBalance, ZalteVanServices.Fields.BalanceText));

            // The window runs from three months before the current local time up to now.
            var criteria = new TransactionLogListCriteria() { 
                StartDate = System.DateTime.Now.AddMonths(-3) ,
                EndDate = System.DateTime.Now ,
                CardNo = $"{AlneTra.ZalteVan.Services.ZalteVanServices.Fields.CardNo}",
                OmitVoidTransactions = true,
            };
            
            var jo = JsonConvert.SerializeObject(criteria);

            Transactions.Clear();
            var res = await ZalteVanServices.GetTransactions(criteria);
            if (res != null && res.IsSuccess)
            {
                // Row numbers start at 1 and count only the records that reach this loop.
                int i = 0;
                if (res.Result != null)
                    foreach (var t in res.Result)
                    {
                        DateTime date = new DateTime();

                        // Dates with a time part are parsed as day.month.year plus 24-hour time,
                        // the rest as date only; any other shape makes ParseExact throw.
                        if (t.TransactionDate.Contains(":"))
                        {
                            date = DateTime.ParseExact(t.TransactionDate, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            date = DateTime.ParseExact(t.TransactionDate, "dd.MM.yyyy", CultureInfo.InvariantCulture);
                        }

                        i++;
                        var h = new History()
                        {
                            No = i,
                            Shop = t.MerchantName,
                            Date = $"{date.ToShortDateString()}",
                            DateTime = $"{date.ToString()}",
                            Amount = $"{t.Amount}",
                            Bonus = $"{t.CBAmount}",
                            IsGain = t.CBAmount > 0,
                            RRN = t.RRN,
                            BatchNo = t.BatchNo.ToString(),
                            Stan=t.Stan.ToString(),
                            TransactionName = t.TransactionName
                        };
                        // Batch and STAN are each left-padded to three digits and joined: batch 7
                        // and STAN 42 give 007042; longer values are kept whole, so 1234 and 5
                        // give 1234005.
                        h.BatchNoText = $"{h.BatchNo.PadLeft(3, '0')}{h.Stan.PadLeft(3, '0')}";

                        // A positive cashback marks a gain and shows the amount plus the cashback;
                        // zero or negative shows the amount as bonus spent. Amounts use two
                        // decimals, so 12.5 becomes 12.50.
                        if (t.CBAmount > 0)
                        {
                            h.AmountText = $"+ {t.Amount.ToString("0.00")}<sup>₼</sup> (+{t.CBAmount.ToString("0.00")} Bonus)";
                        }
                        else
                        {
                            h.AmountText = $"- {t.Amount.ToString("0.00")} Bonus";
                        }

                        Transactions.Add(h);
                    }
            }
            else
            {
                // When there is no response or no message, a generic bonus error text from
                // resources is shown instead.
                if (res == null || res.Message == null)
                { 
                    await Shell.Current.DisplayAlert(AppResources.warningError, AppResources.warningBonusError, AppResources.warningAccept);
                }
                else
                    await Shell.Current.DisplayAlert(AppResources.warningError, res.Message, AppResources.warningAccept);
            }
        }

        /// <summary>
        /// Row model for one transaction; most properties are plain auto-properties set once when
        /// the row is built.
        /// </summary>
        public class History : System.ComponentModel.INotifyPropertyChanged
        {
            #region PropertyChangedEventHandler
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

            public void RaisedOnPropertyChanged(string _PropertyName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(_PropertyName));
                }
            }
            #endregion

            private bool isExpanded;
            /// <summary>
            /// Public backing field; assigning it directly skips the change notification that the
            /// Animation setter sends.
            /// </summary>
            public Syncfusion.XForms.Expander.AnimationEasing animation;
            public Syncfusion.XForms.Expander.AnimationEasing Animation
            {
                get
                {
                    return this.animation;
                }
                set
                {
                    this.animation = value;
                    this.RaisedOnPropertyChanged("Animation");
                }
            }


            public bool IsExpanded
            {
                get
                {
                    return this.isExpanded;
                }
                set
                {
                    // Every set notifies, even when the value is unchanged.
                    this.isExpanded = value;
                    this.RaisedOnPropertyChanged("IsExpanded");
                }
            }


            public int No { get; set; }
            public string Shop { get; set; }
            public string Date { get; set; }
            public string Amount { get; set; }
            public string Bonus { get; set; }

            public string Stan { get; set; }
            public string BatchNo { get; set; }
            public string RRN { get; set; }

            public string TransactionName { get; set; }
            public string AmountText { get; set; }

            public bool IsGain { get; set; }

            public string BatchNoText { get; set; }

            public string DateTime { get; set; }
        }
    }
}
