/*
 * Common base for this app's view models; it adds no members to NebulaBaseViewModel.
 */
using AlneTra.ZalteVan.Services;
using AlneTra.Models;
using AlneTra.ViewModels;
using Xamarin.Forms;

namespace AlneTra.ZalteVan.ViewModels
{
	public class BaseViewModel : NebulaBaseViewModel
	{
		public BaseViewModel()
		{
			

		}

	}
}
