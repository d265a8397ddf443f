/*
 * Keeps the signed-in customer's profile, card balance and credentials on the device across app
 * restarts, under Xamarin.Essentials Preferences keys that end in the "v2" suffix. The password is
 * kept in SecureStorage under the same kind of key instead. Each getter reads the store directly
 * and returns a default when nothing is stored: an empty string, 0, or DateTime.MinValue. The
 * instance holds no state of its own, so every instance sees the same stored values. The display
 * properties join stored values with a "<sup>₼</sup>" marker for rendering as HTML.
 */
using Xamarin.Essentials;

namespace AlneTra.ZalteVan.Services
{
    public class ZalteVanFields
    {
		/// <summary>
		/// Appended to every storage key; changing it makes all values stored under the old keys
		/// unreachable, and the getters fall back to their defaults.
		/// </summary>
		const string suffix = "v2";
		public string MobileCountryCode {
			get {
				return "AZE";
			}
		}

		public string SlotUnit
		{
			get
			{
				return "AZN";
			}
		}

		/// <summary>
		/// Built from the stored string as is, so with nothing stored it yields just
		/// "&lt;sup&gt;₼&lt;/sup&gt;".
		/// </summary>
		public string BalanceText {
			get {
				return AvailableAmount+"<sup>₼</sup>";
			}
		}

		public string TotalText
		{
			get
			{
				return TotalAmount + "<sup>₼</sup>";
			}
		}

		public string SpentText
		{
			get
			{
				// Every "-" is stripped, so a stored "-12.50" shows as "12.50<sup>₼</sup>".
				return SpentAmount.Replace("-", "") + "<sup>₼</sup>";
			}
		}
		public string FullName {
			get {
				// With neither part stored this yields a single space, not an empty string.
				return Name + " " + Surname;
			}
		}
		public string TotalAmount
		{
			get
			{
				return Preferences.Get("TotalAmount"+suffix, "");
			}
			set
			{
				Preferences.Set("TotalAmount" + suffix, value);
			}
		}
		public string AvailableAmount
		{
			get
			{
				return Preferences.Get("AvailableAmount" + suffix, "");
			}
			set
			{
				Preferences.Set("AvailableAmount" + suffix, value);
			}
		}
		public string SpentAmount
		{
			get
			{
				return Preferences.Get("SpentAmount" + suffix, "");
			}
			set
			{
				Preferences.Set("SpentAmount" + suffix, value);
			}
		}
		public Gender Gender {
			get
			{
				// Stored as an int; with nothing stored the getter returns the Gender value for 0.
				return (Gender)Preferences.Get("Gender"+ suffix, 0);
			}
			set
			{
				Preferences.Set("Gender" + suffix, (int)value);
			}
		}
		public System.DateTime BirthDate {
			get
			{
				// DateTime.MinValue means no birth date has been stored.
				return Preferences.Get("BirthDate" + suffix, System.DateTime.MinValue);
			}
			set
			{
				Preferences.Set("BirthDate" + suffix, value);
			}
		}
		public string CardNo {
			get
			{
				return Preferences.Get("CardNo" + suffix, "");
			}
			set
			{
				Preferences.Set("CardNo" + suffix, value);
			}
		}
		public long CardId {
			get
			{
                return Preferences.Get("CardId" + suffix, 0L);
			}
			set
			{
				Preferences.Set("CardId" + suffix, value);
			}
		}
		public string Name {
			get
			{
                return Preferences.Get("Name" + suffix, "");
			}
			set
			{
				Preferences.Set("Name" + suffix, value);
			}
		}
		public string Surname {
			get
			{
				return Preferences.Get("Surname" + suffix, "");
			}
			set
			{
				Preferences.Set("Surname" + suffix, value);
			}
		}
		public string Email {
			get
			{
				return Preferences.Get("Email" + suffix, "");
			}
			set
			{
				Preferences.Set("Email" + suffix, value);
			}
		}
		public long CustomerId {
			get
			{
                return Preferences.Get("CustomerId" + suffix, 0L);
			}
			set
			{
				Preferences.Set("CustomerId" + suffix, value);
			}
		}
		public string Mobile {
			get
			{
				return Preferences.Get("Mobile" + suffix, "");
			}
			set
			{
				Preferences.Set("Mobile" + suffix, value);
			}
		}

		public System.DateTime LastNotification
		{
			get
			{
				// DateTime.MinValue means no notification date has been recorded yet, and
				// GetNotifications relies on that.
				return Preferences.Get("LastNotification" + suffix, System.DateTime.MinValue);
			}
			set
			{
                Preferences.Set("LastNotification" + suffix, value);
            }
		}
		public string Password {
			get
			{
				var key = "Password" + suffix;
				// Blocks on the async SecureStorage read, so the getter stays synchronous.
				var value = SecureStorage.GetAsync(key).GetAwaiter().GetResult();
				// Moves a password left in plain Preferences under the same key: the Preferences
				// entry is removed, and a non-empty value is rewritten into SecureStorage. Later
				// reads then find it there.
				if (value == null && Preferences.ContainsKey(key))
				{
					value = Preferences.Get(key, "");
					Preferences.Remove(key);
					if (!string.IsNullOrEmpty(value))
					{
						SecureStorage.SetAsync(key, value).GetAwaiter().GetResult();
					}
				}
				// Returns "" rather than null when neither store has a value.
				return value ?? "";
			}
			set
			{
				var key = "Password" + suffix;
				// The Preferences copy is dropped on every write, so only SecureStorage holds the
				// password afterwards.
				Preferences.Remove(key);
				// Assigning null or "" deletes the stored password instead of storing an empty
				// value.
				if (string.IsNullOrEmpty(value))
				{
					SecureStorage.Remove(key);
				}
				else
				{
					SecureStorage.SetAsync(key, value).GetAwaiter().GetResult();
				}
			}
		}
	}
}
