using Xamarin.Forms;

namespace AlneTra.ViewModels
{
    /// <summary>
    /// View models must expose a settable Xamarin.Forms Command named BackButtonCommand.
    /// </summary>
    public interface INebulaBaseViewModel
    {
        Command BackButtonCommand { get; set; }
    }
}
