/*
 * Holds an article's display data and counters. Only the bookmark and favourite flags raise
 * PropertyChanged, so views bound to them refresh when either is toggled. Changes to every other
 * property, including the counts, are never announced.
 */
using Carousel.Models;
using AlneTra.ZalteVan.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace AlneTra.Models
{
    // Tells the linker not to strip properties that are only set when loaded from JSON
    [Preserve(AllMembers = true)]
    public class Article : INotifyPropertyChanged
    {
        public string ImagePath { get; set; }
        public string Name { get; set; }
        public string Author { get; set; }
        public string Date { get; set; }
        public string AverageReadingTime { get; set; }
        public string Description { get; set; }
        public event PropertyChangedEventHandler PropertyChanged;
        bool isBookmarked;

        /// <summary>
        /// The setter always raises the event, even when the value is unchanged, so assigning true
        /// twice notifies listeners twice.
        /// </summary>
        public bool IsBookmarked
        {
            set
            {
                isBookmarked = value;
                NotifyPropertyChanged("IsBookmarked");
            }
            get
            {
                return isBookmarked;
            }
        }

        bool isFavourite;
        public bool IsFavourite
        {
            set
            {
                isFavourite = value;
                NotifyPropertyChanged("IsFavourite");
            }
            get
            {
                return isFavourite;
            }
        }

        /// <summary>
        /// These counts are not adjusted when IsBookmarked or IsFavourite changes, so callers must
        /// keep them in step themselves.
        /// </summary>
        public int BookmarkedCount { get; set; }
        public int FavouritesCount { get; set; }
        public int SharedCount { get; set; }
        public int Id { get; set; }
        public int ImageCount { get; set; }
        public List<MobileMediaListItem> Images { get; set; }
        public MobileCampaignType CampaignType { get; set; }
        public string SmallImagePath { get; set; }

        /// <summary>
        /// When called from inside a property with no argument, CallerMemberName supplies that
        /// property's name. The flag setters above pass their names explicitly instead.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
