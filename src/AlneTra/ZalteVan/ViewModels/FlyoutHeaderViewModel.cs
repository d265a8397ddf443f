/*
 * Holds what the flyout header shows: the balance and its formatted text, the user name and the
 * menu caption. Assigning Value copies these from another instance and raises a change
 * notification for each. A null Value is ignored.
 */
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class FlyoutHeaderViewModel : BaseViewModel
	{
		decimal balance;
		

		public FlyoutHeaderViewModel Value
		{
			set
			{
				if (value == null)
					return;

				Balance = value.Balance;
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
		void UpdateBalanceText()
		{
			// Uses the current culture, so 12.5 becomes "12.50" (or "12,50"), followed by a
			// superscript currency sign written as HTML markup.
			BalanceText = balance.ToString("0.00") + "<sup><small>₼</small></sup>";
			OnPropertyChanged("BalanceText");

		}
		public string BalanceText { set; get; }
		public decimal Balance
		{
			// Updates BalanceText but raises no change for Balance itself; the Value setter raises
			// that one.
			set
			{
				balance = value;
                UpdateBalanceText();

			}
			get
			{
				return balance;
			}
		}
		public string BalanceLabel { get; set; }
		public string UserName { get; set; }

		public string MenuCaption { get; set; }
		public bool IsLoggedIn { get; set; }
		public bool IsNotLoggedIn { get { return !IsLoggedIn; } }
	}

}
