/*
 * Builds the About tab's content from localized resources. The tab title and five label/text pairs
 * are read from AppResources once, in the constructor. They are added to Lines in a fixed order,
 * so the bound list shows them as entries 1 to 5.
 */
using AlneTra.Resources;
using System.Collections.Generic;

namespace AlneTra.Carousel.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public List<LabelTextViewModel> Lines { get; set; } = new List<LabelTextViewModel>();

        public AboutViewModel()
        {
            Title = AppResources.TabAbout;

            Lines.Add(new LabelTextViewModel(AppResources.AboutLabel1, AppResources.AboutText1));
            Lines.Add(new LabelTextViewModel(AppResources.AboutLabel2, AppResources.AboutText2));
            Lines.Add(new LabelTextViewModel(AppResources.AboutLabel3, AppResources.AboutText3));
            Lines.Add(new LabelTextViewModel(AppResources.AboutLabel4, AppResources.AboutText4));
            Lines.Add(new LabelTextViewModel(AppResources.AboutLabel5, AppResources.AboutText5));
        }
    }
}
