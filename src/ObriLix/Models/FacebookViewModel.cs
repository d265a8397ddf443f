/*
 * Holds a Facebook profile for data binding: SetFacebookUserProfileAsync fetches the profile
 * through ServiceManager and assigns it, and the property setter raises PropertyChanged so bound
 * views refresh. AgeRange, Picture and Data are simple holders with no behaviour.
 */
using ObriLix.Provider;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ObriLix.Models
{
    public class FacebookViewModel : INotifyPropertyChanged
    {
        FacebookProfile _facebookProfile;
        public FacebookProfile FacebookProfile{
            get => _facebookProfile;
            set
            {
                _facebookProfile = value;
                OnPropertyChanged(nameof(FacebookProfile));
            }
        }

        /// <summary>
        /// Assigning through the property instead of the field is what raises the change
        /// notification once the fetch completes.
        /// </summary>
        public async Task SetFacebookUserProfileAsync(string accessToken)
        {
            this.FacebookProfile = await manager.GetFacebookProfileAsync(accessToken);
        }
        /// <summary>
        /// Each view model creates its own ServiceManager when it is constructed.
        /// </summary>
        readonly ServiceManager manager = new ServiceManager();

        #region ---> Abstract Methods
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    public class AgeRange
    {
        public int Min { get; set; }
    }

    public class Picture
    {
        public Data Data { get; set; }
    }

    public class Data
    {
        public bool IsSilhouette { get; set; }
        public string Url { get; set; }
    }
}
