/*
 * Looks up localized strings from AppResources through one lazily created shared instance, which
 * bindings can read by key through the indexer. GetString asks the resource manager for the
 * current AppResources culture and falls back to the key itself when no entry exists.
 * SetCultureInfo and OnPropertyChanged raise PropertyChanged with a null name, which tells
 * listeners that every property, indexer values included, may have changed, so bound texts are
 * read again.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using AlneTra.Resources;

namespace AlneTra.Helpers
{
    public class LangResourceLoader : INotifyPropertyChanged
    {
        static LangResourceLoader instance;

        /// <summary>
        /// The next Instance read builds a new loader, and handlers subscribed to the old instance
        /// receive no events from it.
        /// </summary>
        public static void NullifySingleton()
        {
            instance = null;
        }

        public static LangResourceLoader Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LangResourceLoader();
                }
                return instance;
            }
        }

        readonly ResourceManager manager = AppResources.ResourceManager;

        LangResourceLoader()
        {
        }

        public string GetString(string resourceName)
        {
            var _ = AppResources.Culture;
            var resourceString = AppResources.ResourceManager.GetString(resourceName, AppResources.Culture);
            // ResourceManager returns null for a missing key, so GetString("Save") with no entry
            // returns "Save" and the UI shows the key instead of an empty text.
            return resourceString ?? resourceName;
        }

        public string this[string key]
        {
            get
            {
                return GetString(key);
            }
        }

        public void SetCultureInfo(CultureInfo cultureInfo)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null)); // Flag all the indexed properties as changed
        }

        public void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null)); // Flag all the indexed properties as changed
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
