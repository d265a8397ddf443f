/*
 * Nested in SignupPage are two plain data holders: one pairs an integer Id with a city string, and
 * the other adds a CityId integer beside a county string.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms.Xaml;
using AppCenterAnalytics = Microsoft.AppCenter.Analytics.Analytics;
using AppCenterCrashes = Microsoft.AppCenter.Crashes.Crashes;
using Xamarin.Forms;
using Syncfusion.SfGauge.XForms;
using Syncfusion.SfGauge.XForms.Base;
using AlneTra.Models;
using Xamarin.Essentials.Implementation;
using AlneTra.Services;
using Xamarin.CommunityToolkit.Extensions;

namespace AlneTra.Views.Registration
{
	public partial class SignupPage
	{
		public class AddressCity
		{
			public AddressCity(int id, string city)
			{
				Id = id;
				City = city;
			}
			public int Id { get; set; }
			public string City { get; set; }
		}
		public class AddressCounty
		{
			public AddressCounty(int id, int cityId, string county)
			{
				Id = id;
				CityId = cityId;
				County = county;
			}

			public int Id { get; set; }
			/// <summary>
			/// The constructor stores it as given, and nothing here checks that it matches the Id
			/// of any AddressCity.
			/// </summary>
			public int CityId { get; set; }
			public string County { get; set; }
		}
	}
}
