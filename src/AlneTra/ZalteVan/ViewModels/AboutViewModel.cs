/*
 * Builds the content for the about tab: the title and five label-and-text pairs, all read from the
 * localized AppResources strings when the view model is created.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled once in the constructor, in fixed order 1 to 5. It is a plain List, so later
        /// additions are not announced to bindings.
        /// </summary>
        public List<LabelTextViewModel> Lines { get; set; } = new List<LabelTextViewModel>();

        public AboutViewModel()
        {

            Title = Resources.AppResources.TabAbout;


            Lines.Add(new LabelTextViewModel(Resources.AppResources.AboutLabel1, Resources.AppResources.AboutText1));
            Lines.Add(new LabelTextViewModel(Resources.AppResources.AboutLabel2, Resources.AppResources.AboutText2));
            Lines.Add(new LabelTextViewModel(Resources.AppResources.AboutLabel3, Resources.AppResources.AboutText3));
            Lines.Add(new LabelTextViewModel(Resources.AppResources.AboutLabel4, Resources.AppResources.AboutText4));
            Lines.Add(new LabelTextViewModel(Resources.AppResources.AboutLabel5, Resources.AppResources.AboutText5));

        }
    }

}
