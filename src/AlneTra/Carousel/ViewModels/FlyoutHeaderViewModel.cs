/*
 * Supplies the flyout header's user name, caption and formatted balance. Setting Balance rebuilds
 * BalanceText as an HTML string with the amount to two decimals and a superscript manat sign. The
 * write-only Value property copies every display field from another instance in one step. It
 * raises a change notification for each field and then refreshes the balance text.
 */
using System;
using Xamarin.Forms;

namespace AlneTra.Carousel.ViewModels
{
    public class FlyoutHeaderViewModel : BaseViewModel
    {
        public FlyoutHeaderViewModel Value
        {
            set
            {
                // A null Value is ignored, and the current fields stay as they were.
                if (value != null)
                {
                    Balance = value.Balance;
                    // The Balance setter does not raise "Balance" itself, so it is raised here
                    // after the copy.
                    OnPropertyChanged("Balance");
                    BalanceLabel = value.BalanceLabel;
                    OnPropertyChanged("BalanceLabel");
                    UserName = value.UserName;
                    OnPropertyChanged("UserName");
                    MenuCaption = value.MenuCaption;
                    OnPropertyChanged("MenuCaption");

                    UpdateBalanceText();
                }
            }
        }

        private decimal balance = 0;

        void UpdateBalanceText()
        {
            // "0.00" uses the current culture. For example, 12.5 becomes "12.50", or "12,50" in
            // cultures that use a comma decimal separator.
            BalanceText = balance.ToString("0.00") + "<sup><small>₼</small></sup>"; //update html string
            OnPropertyChanged("BalanceText");
        }

        // Formatted Balance
        public string BalanceText { get; set; }
        public decimal Balance {
            get
            {
                return balance;
            }
            set
            {
                balance = value;
                UpdateBalanceText();
            }
        }
        public String BalanceLabel { get; set; }
        public String UserName { get; set; }
        public String MenuCaption { get; set; }
        public Boolean IsLoggedIn { get; set; }
        public Boolean IsNotLoggedIn => !IsLoggedIn;
    }
}
