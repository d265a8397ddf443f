/*
 * Connects the carousel view models to the shared NebulaBaseViewModel and defines a birth-date
 * change payload.
 */
using System;

namespace AlneTra.Carousel.ViewModels
{
    public class BaseViewModel : AlneTra.ViewModels.NebulaBaseViewModel
    {
        public BaseViewModel()
        {
        }
    }

    public class BirthDateChangedEventArgs
    {
        public DateTime NewBirthDate { get; set; }
    }
}
