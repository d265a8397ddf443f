/*
 * Carries the new birth date when the registration date picker confirms a choice.
 */
using System;

namespace AlneTra.ZalteVan.ViewModels
{
    public class BirthDateChangedEventArgs
    {
        public DateTime NewBirthDate { get; set; }

    }
}
