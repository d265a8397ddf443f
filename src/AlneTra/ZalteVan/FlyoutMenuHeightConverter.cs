/*
 * Maps a string tag from the flyout menu to a row height: "shellItem" and "shellItemRow" scale
 * with display density, null gives 0, and "menuItem" or any other value gives 200.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace AlneTra.ZalteVan
{
    public class FlyoutMenuHeightConverter : IValueConverter
    {
        int shellItemCount = 0;

        public object Convert(object value, Type targetType, object parameter,
                              CultureInfo culture)
        {
            var densityMultiple = DeviceDisplay.MainDisplayInfo.Density;

            if(value == null)
            {
                return 0;
            }
            else if (value.ToString() == "shellItem")
            {
                shellItemCount++;
                // With density 3 this gives 30 * 3 / 1.5 = 60.
                return 30 * densityMultiple / 1.5;
            }
            else if (value.ToString() == "shellItemRow")
            {
                // This is the shellItem height plus 9, so density 3 gives 69.
                return 30 * densityMultiple / 1.5 + 9;
            }
            
            else if (value.ToString() == "menuItem")
            {

                var displayHeight = DeviceDisplay.MainDisplayInfo.Height;
                var shellHeight = Shell.Current.Height;
                return 200;
            }
            return 200;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  CultureInfo culture)
        {
            // The same string is returned whatever value comes in.
            return "200";
        }
    }
}
