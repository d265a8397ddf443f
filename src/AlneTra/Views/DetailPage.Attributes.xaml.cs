using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views
{

    [Preserve(AllMembers = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPage
    {
    }
}
