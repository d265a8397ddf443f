/*
 * Exposes one merchant's data to a detail view, serialized under the name merchantData, with a
 * back command that closes the topmost modal page.
 */
using System.Runtime.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.ViewModels.Merchants
{
    [Preserve(AllMembers = true)]
    [DataContract]
    public class MerchantDetailViewModel : NebulaBaseViewModel
    {
        public MerchantDetailViewModel(Models.Merchant.MerchantData merchantData)
        {
            BackButtonCommand = new Command(BackButtonClicked);
            MerchantData = merchantData;
        }

        public Command BackButtonCommand { get; set; }

        private void BackButtonClicked(object obj)
        {
            // The pop task is not awaited, so the command returns before the modal has closed.
            Shell.Current.Navigation.PopModalAsync();
        }

        [DataMember(Name = "merchantData")]
        public Models.Merchant.MerchantData MerchantData { get; set; }
    }
}
