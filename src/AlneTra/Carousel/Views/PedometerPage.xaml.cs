/*
 * Runs a step-counting campaign page. Shell passes a campaign id, and the CampaignId setter copies
 * the matching campaign into the view model. Each time the page appears, Init checks pedometer
 * support, the activity and location permissions and the device position before it starts
 * counting. Steps come from the shared device pedometer through one handler that turns cumulative
 * readings into per-event deltas, adds them to a per-campaign total in CarouselServices.Fields,
 * and reads the shown count back from there. While counting, a 60-second timer rechecks location;
 * any failure fills ErrorMessage, swaps the pedometer view for an error grid and sets
 * ActionButtonAction, which the page's action button runs.
 */
using Carousel.Models;
using Flurl.Http;
using MvvmHelpers;
using AlneTra.Carousel.Models;
using AlneTra.Carousel.Services;
using AlneTra.Carousel.ViewModels;
using AlneTra.Dependency;
using AlneTra.Utility;
using Newtonsoft.Json;
using Plugin.DeviceSensors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using static Xamarin.Essentials.Permissions;
using Permissions = Xamarin.Essentials.Permissions;

namespace AlneTra.Carousel.Views
{
    [QueryProperty(nameof(CampaignId), "campaignId")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PedometerPage : ContentPage
    {
        /// <summary>
        /// One view model serves the whole page; the constructor fills it with defaults and the
        /// CampaignId setter overwrites them, then both bind it.
        /// </summary>
        PedometerViewModel ViewModel = new PedometerViewModel();
        /// <summary>
        /// Replaced by each timer start and each location request; OnDisappearing cancels whichever
        /// instance is current, which both stops the timer and cancels that request.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Previous and latest fixes, compared so that area and distance are only recomputed when
        /// the position changes.
        /// </summary>
        Location oldLocation;
        Location newLocation;
        /// <summary>
        /// -1 until the first pedometer event after counting starts; that event's reading becomes
        /// the baseline for later ones.
        /// </summary>
        int InitialSteps;
        /// <summary>
        /// NewSteps as it was before the current event, so that only the difference is added to the
        /// stored total.
        /// </summary>
        int PreviousReading = 0;
        int NewSteps = 0;
        string ErrorMessage = "";
        Dictionary<string, PermissionStatus> requestedPermissions = new Dictionary<string, PermissionStatus>();
        double polyMinX;
        /// <summary>
        /// Bounding box of ViewModel.Positions, filled in Init: the X bounds hold latitudes and the
        /// Y bounds hold longitudes.
        /// </summary>
        double polyMinY;
        double polyMaxX;
        double polyMaxY;
        /// <summary>
        /// Run by Button_Clicked; each error path sets it to fit its message, and a null value
        /// means go back.
        /// </summary>
        Action ActionButtonAction;
        /// <summary>
        /// Kept in a field so the same delegate can be detached again, both in Init and in
        /// OnDisappearing.
        /// </summary>
        EventHandler<PedometerReadingEventArgs> ReadingChanged;
        public string CampaignId
        {
            set
            {
                // A null query value, or one that matches no CampaignId in CampaignList, is
                // ignored.
                if (value == null) return;
                // Matches on the string form of CampaignId, because the query value arrives as
                // text.
                var result = CarouselServices.CampaignList.Where(x => x.CampaignId.ToString() == value).FirstOrDefault();
                if (result == null) return;
                ViewModel.Campaign = result;
                ViewModel.Title = result.Name;
                ViewModel.Subtitle = result.Subtitle;
                ViewModel.Description = result.Description;
                ViewModel.Total = result.TotalSteps;
                ViewModel.TotalText = $"/ {ViewModel.Total} Adım";
                ViewModel.IgnoreLocation = result.IgnoreLocation;
                ViewModel.IgnoredRange = result.IgnoredRange;
                // Without Positions from the campaign, the constructor's default list stays in
                // place.
                if (result.Positions != null)
                {
                    ViewModel.Positions = result.Positions.Select(x => new Position(x.Latitude, x.Longitude)).ToList();
                }

                // The stored count can exceed the goal, but the shown count is capped at Total:
                // 7000 stored steps against a Total of 6000 show 6000.
                ViewModel.Current = Math.Min(ViewModel.Total, CarouselServices.Fields.StepsGet(ViewModel.Campaign.CampaignId.ToString()));

                // Computed in decimal so Current * 100 cannot overflow int; 4500 of 6000 gives 75.
                // The division needs a nonzero Total.
                ViewModel.Percentage = Math.Min(100, (int)((decimal)ViewModel.Current * 100 / (decimal)ViewModel.Total));
                lbCompleted.Text = result.PedometerStats.CompletedMessage;
                FinishButton.Text = result.PedometerStats.FinishButtonText;
                WinButton.Text = result.PedometerStats.WinButtonText;

                // Rebinding after the fields are set makes the page read the campaign values.
                BindingContext = ViewModel;
                markdown.Markdown = result.PedometerStats.Summary;
            }
        }
        /// <summary>
        /// These values are shown until Shell sets CampaignId from the navigation query.
        /// </summary>
        public PedometerPage()
        {
            ViewModel.Title = "Demo Park İle Sağlığa Adım At";
            ViewModel.Subtitle = "1-31 Mayıs Tarihlerinde Sağlığınız İçin 6000 Adım Atın, Demo Park Sürpriz Hediyenizi Kapın!";
            ViewModel.Description = @"
- Adım takibi sadece Demo Park AVM içerisinde geçerlidir.
- Kampanyadan her müşteri sadece 1 kez yararlanabilir.
- Farklı cihazlardan katılım desteklenmemektedir.
- Demo Park AVM kampanyayı değiştirme ve iptal etme hakkını saklı tutar.";
            ViewModel.Total = 10000;
            ViewModel.TotalText = $"/ {ViewModel.Total} Adım";
            ViewModel.IgnoredRange = 100;
            ViewModel.IgnoreLocation = false;
            ViewModel.Percentage = 0;
            ViewModel.Campaign = new CampaignShortResult { CampaignId = 12345 };
            ViewModel.Positions = new List<Position>
            {
                new Position(40.97815829477238, 28.872588482617132),
                new Position(40.97705873259806, 28.87252142739176),
                new Position(40.977265281586945, 28.873975184677832),
                new Position(40.978322379901655, 28.87405565094828),
            };
            // BindingContext is set before InitializeComponent, so the bindings find the view
            // model as soon as the XAML is loaded.
            BindingContext = ViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Fetches one medium-accuracy fix with a 10-second limit and decides whether the device
        /// may keep counting. Failures stop the pedometer and show the error grid. Each catch block
        /// sets ErrorMessage, which Init reads afterwards. The specific catch blocks also set
        /// InPoligon to true so that Init's out-of-area check does not replace their message.
        /// </summary>
        private async Task GetCurrentLocation()
        {
            try
            {
                var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
                cts = new CancellationTokenSource();
                // The local newLocation below hides the field; the field is only updated after the
                // await returns.
                oldLocation = this.newLocation;
                Location newLocation = await Geolocation.GetLocationAsync(request, cts.Token);
                this.newLocation = newLocation;

                if (newLocation != null)
                {
                    // A location reported as coming from a mock provider ends counting at once,
                    // whatever the area check would say.
                    if (this.newLocation.IsFromMockProvider)
                    {
                        ErrorMessage = "Kampanya sadece AVM içerisinde geçerlidir.";
                        lbError.Text = ErrorMessage;
                        CrossDeviceSensors.Current.Pedometer.StopReading();
                        
                        gridError.IsVisible = true;
                        stackPedometer.IsVisible = false;
                        ActionButtonAction = () => Shell.Current.GoToAsync("..");
                        return;
                    }
                    if (oldLocation == null ||
                        newLocation.Latitude != oldLocation.Latitude || newLocation.Longitude != oldLocation.Longitude
                        )
                    {
                        // Inside means inside the bounding box of Positions, not inside the exact
                        // polygon.
                        ViewModel.InPoligon = newLocation.Latitude >= polyMinX && newLocation.Latitude <= polyMaxX && newLocation.Longitude >= polyMinY && newLocation.Longitude <= polyMaxY;
                        // GetDistance can itself set InPoligon to true when the device is within
                        // IgnoredRange of a position, which the next check then sees.
                        ViewModel.Distance = GetDistance(newLocation);
                        if (!ViewModel.InPoligon && !ViewModel.IgnoreLocation)
                        {
                            ErrorMessage = "Kampanya sadece AVM içerisinde geçerli.";
                            lbError.Text = ErrorMessage;
                            CrossDeviceSensors.Current.Pedometer.StopReading();
                            
                            gridError.IsVisible = true;
                            stackPedometer.IsVisible = false;
                            ActionButtonAction = () => Shell.Current.GoToAsync("..");
                        }
                    }
                }

            }
            catch (Xamarin.Essentials.FeatureNotSupportedException)
            {
                // Handle not supported on device exception
                ViewModel.InPoligon = true;
                ErrorMessage = "Cihazınız konum bilgisi özelliğini desteklemiyor, kampanyaya katılamazsınız.";
                lbError.Text = ErrorMessage;
                ActionButton.Text = "Tamam";
                ActionButtonAction = () => Shell.Current.GoToAsync("..");
                CrossDeviceSensors.Current.Pedometer.StopReading();
                
                gridError.IsVisible = true;
                stackPedometer.IsVisible = false;
            }
            catch (Xamarin.Essentials.FeatureNotEnabledException)
            {
                ViewModel.InPoligon = true;
                ErrorMessage = "Cihazınızda konum bilgisi özelliği kapalı, kampanyaya katılmak için bu özelliğin aktif olması gerekiyor.";
                lbError.Text = ErrorMessage;
                ActionButton.Text = "Tamam";
                ActionButtonAction = () => Shell.Current.GoToAsync("..");
                CrossDeviceSensors.Current.Pedometer.StopReading();
                
                gridError.IsVisible = true;
                stackPedometer.IsVisible = false;
                // Handle not enabled on device exception
            }
            catch (Xamarin.Essentials.PermissionException)
            {
                ViewModel.InPoligon = true;
                ErrorMessage = "Uygulamanın konum erişim izni yok, kampanyaya katılmak için bu iznin aktif olması gerekiyor.";
                lbError.Text = ErrorMessage;
                ActionButton.Text = "Ayarlara Git";
                CrossDeviceSensors.Current.Pedometer.StopReading();
                ActionButtonAction = () =>
                {
                    AppInfo.ShowSettingsUI();
                    Shell.Current.GoToAsync("..");
                };
                
                gridError.IsVisible = true;
                stackPedometer.IsVisible = false;
                // Handle permission exception
            }
            catch (Exception ex)
            {
                // Counts failures since the page last appeared. The error grid is shown on every
                // failure, but the message, the stop and the back action are only set on the
                // third.
                exceptionCount++;
                if (exceptionCount == 3)
                {
                    CrossDeviceSensors.Current.Pedometer.StopReading();
                    ViewModel.InPoligon = true;
                    ErrorMessage = "Sistemsel bir hata oluştu, lütfen daha sonra tekrar deneyin";
                    lbError.Text = ErrorMessage;
                    ActionButton.Text = "Tamam";
                    ActionButtonAction = () => Shell.Current.GoToAsync("..");
                }
                ExceptionManager.HandleException(ex, new Dictionary<string, string> { { "Pedometer", "Get Location" } }, "");
                
                gridError.IsVisible = true;
                stackPedometer.IsVisible = false;
            }
        }
        /// <summary>
        /// Returns how far, in whole metres, the fix lies beyond IgnoredRange from the nearest
        /// point in Positions. It returns 0 when already inside the box.
        /// </summary>
        int GetDistance(Location newLocation)
        {
            if (ViewModel.InPoligon) return 0;
            List<int> distances = new List<int>();
            foreach (var item in ViewModel.Positions)
            {
                // CalculateDistance works in kilometres; multiplying by 1000 and casting gives
                // truncated metres.
                distances.Add((int)(Location.CalculateDistance(new Location(item.Latitude, item.Longitude, newLocation.Altitude ?? 0), newLocation, DistanceUnits.Kilometers) * 1000));
            }
            // Example: a nearest point 130 m away with IgnoredRange 100 gives 30. At 80 m the
            // result is clamped to 0, which counts as inside.
            var d = Math.Max(distances.Min() - ViewModel.IgnoredRange, 0);
            if (d == 0) ViewModel.InPoligon = true;
            return d;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Resetting here gives each visit its own three failures before GetCurrentLocation
            // gives up.
            exceptionCount = 0;

            await Init();

        }

        /// <summary>
        /// Checks run in order: bounding box, pedometer support, activity permission, location
        /// permission, then a location fix. The first failure leaves a message in ErrorMessage, and
        /// only an empty message starts counting. The retry actions call Init again, so it must be
        /// able to run repeatedly.
        /// </summary>
        private async Task Init()
        {
            // With no positions the bounds keep their previous values.
            if (ViewModel.Positions != null && ViewModel.Positions.Count > 0)
            {
                polyMaxX = ViewModel.Positions.Max(x => x.Latitude);
                polyMinX = ViewModel.Positions.Min(x => x.Latitude);
                polyMaxY = ViewModel.Positions.Max(x => x.Longitude);
                polyMinY = ViewModel.Positions.Min(x => x.Longitude);
            }
            ErrorMessage = "";
            if (CrossDeviceSensors.Current.Pedometer.IsSupported == false)
            {
                ErrorMessage = "Maalesef cihazınızda adım sayar özelliği desteklenmediği için kampanyaya katılamazsınız.";
            }
            else
            {
                ErrorMessage = await CheckPedometerPermission();

                if (string.IsNullOrEmpty(ErrorMessage))
                {
                    var permissionStatus = await this.GotPermission<LocationWhenInUse>();
                    // Disabled means the request was refused and no rationale may be shown, so
                    // only the settings screen can change it; after returning from there, the
                    // button retries Init.
                    if (permissionStatus == PermissionStatus.Disabled)
                    {
                        ErrorMessage = "Kampanyaya katılım için konum izni vermeniz gerekiyor.";
                        ActionButton.Text = "İzin Ayarlarına Git";
                        ActionButtonAction = () =>
                        {
                            AppInfo.ShowSettingsUI();
                            ActionButton.Text = "Tekrar Dene";
                            ActionButtonAction = () => Utils.SafeFireAndForget(Init());
                        };
                    }

                    else if (permissionStatus == PermissionStatus.Denied)
                    {
                        ErrorMessage = "Kampanyaya katılım için konum izni vermeniz gerekiyor";
                        ActionButton.Text = "İzin Ver";
                        ActionButtonAction = () => Utils.SafeFireAndForget(Init());
                    }

                    else
                    {
                        await GetCurrentLocation();

                        // GetCurrentLocation already showed the error grid; setting ErrorMessage
                        // here keeps the code below from showing the pedometer again.
                        if (!ViewModel.InPoligon && !ViewModel.IgnoreLocation)
                        {
                            ErrorMessage = "Kampanya sadece AVM içerisinde geçerli.";
                            ActionButtonAction = () => Shell.Current.GoToAsync("..");
                        }
                    }
                }
            }

            lbError.Text = ErrorMessage;
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                gridError.IsVisible = true;
                stackPedometer.IsVisible = false;
            }
            else
            {
                gridError.IsVisible = false;
                stackPedometer.IsVisible = true;
                // The 60-second location checks only run once counting has started.
                timer();
                InitialSteps = -1;
                NewSteps = 0;

                // A daily campaign drops its stored count when the last stored step is dated
                // before today, so progress restarts each day.
                if (ViewModel.Campaign.IsDaily)
                {
                    if (CarouselServices.Fields.StepsGetDate(ViewModel.Campaign.CampaignId.ToString()).Date != DateTime.Now.Date)
                    {
                        CarouselServices.Fields.StepsReset(ViewModel.Campaign.CampaignId.ToString());
                    }
                }
                // One handler on the shared sensor, taken off before it is put on again and when
                // the page disappears, so a page opened again does not count each step twice.
                CrossDeviceSensors.Current.Pedometer.OnReadingChanged -= ReadingChanged;
                ReadingChanged = (s, a) =>
                {
                    // Set from the value before this event is applied, so it reflects the previous
                    // reading.
                    ViewModel.HasSteps = NewSteps > 0;
                    if (InitialSteps == -1)
                    {
                        InitialSteps = a.Reading;
                        Console.WriteLine("InitialSteps {0}", InitialSteps);
                    }
                    else
                    {                        
                        PreviousReading = NewSteps;
                        Console.WriteLine("PreviousReading {0}", PreviousReading);
                        // Readings are measured from the baseline and are not per event. With a
                        // baseline of 1000, readings of 1005 and 1012 give NewSteps of 5 then 12,
                        // so 5 and then 7 are added to the stored count.
                        NewSteps = a.Reading - InitialSteps;
                        Console.WriteLine("NewSteps {0}", NewSteps);
                        CarouselServices.Fields.StepsAdd(ViewModel.Campaign.CampaignId.ToString(), NewSteps - PreviousReading);
                        Console.WriteLine("StepsLocal {0}", CarouselServices.Fields.StepsGet(ViewModel.Campaign.CampaignId.ToString()));
                    }

                    ViewModel.Current = Math.Min(ViewModel.Total, CarouselServices.Fields.StepsGet(ViewModel.Campaign.CampaignId.ToString()));
                    ViewModel.Percentage = Math.Min(100, (int)((decimal)ViewModel.Current * 100 / (decimal)ViewModel.Total));
                    // At the goal the sensor is stopped, so the count no longer changes and the
                    // completed state is shown.
                    if (ViewModel.Percentage >= 100)
                    {
                        CrossDeviceSensors.Current.Pedometer.StopReading();
                        ViewModel.IsCompleted = true;
                        ViewModel.HasSteps = true;
                    }
                };
                CrossDeviceSensors.Current.Pedometer.OnReadingChanged += ReadingChanged;
                CrossDeviceSensors.Current.Pedometer.StartReading(-1);
            }

        }



        /// <summary>
        /// Only Android asks for the activity recognition permission, through a platform service;
        /// other platforms return an empty string, which Init reads as success. The local
        /// ErrorMessage hides the field, and Init stores the result.
        /// </summary>
        private async Task<string> CheckPedometerPermission()
        {
            string ErrorMessage = "";
            if (Device.RuntimePlatform == Device.Android)
            {
                var activityPermission = DependencyService.Get<IActivityRecognitionPermission>();
                var status = await activityPermission.CheckStatusAsync();

                if (status != PermissionStatus.Granted)
                    status = await activityPermission.RequestAsync();

                // A refusal with no rationale left to show is treated as Disabled, so the user is
                // sent to settings.
                if (status != PermissionStatus.Granted && !activityPermission.ShouldShowRationale())
                    status = PermissionStatus.Disabled;

                if (status == PermissionStatus.Disabled)
                {
                    ErrorMessage = "Kampanyaya katılım için adım sayar izni vermeniz gerekiyor.";
                    ActionButton.Text = "İzin Ayarlarına Git";
                    ActionButtonAction = () =>
                    {
                        AppInfo.ShowSettingsUI();
                        ActionButton.Text = "Tekrar Dene";
                        ActionButtonAction = () => Utils.SafeFireAndForget(Init());
                    };
                }

                else if (status == PermissionStatus.Denied)
                {
                    ErrorMessage = "Kampanyaya katılım için konum izni vermeniz gerekiyor";
                    ActionButton.Text = "İzin Ver";
                    ActionButtonAction = () => Utils.SafeFireAndForget(Init());
                }
            }
            return ErrorMessage;
        }
        /// <summary>
        /// Requests the permission only when it is not already granted, and maps a refusal with no
        /// rationale left to Disabled. This keeps Disabled for refusals that only the settings
        /// screen can change.
        /// </summary>
        async Task<PermissionStatus> GotPermission<TPermission>() where TPermission : BasePermission, new()
        {
            var status = await Permissions.CheckStatusAsync<TPermission>();
            if (status != PermissionStatus.Granted)
            {
                status = await Permissions.RequestAsync<TPermission>();

                if (status != PermissionStatus.Granted && !Permissions.ShouldShowRationale<TPermission>())
                    return PermissionStatus.Disabled;

                return status;
            }

            return PermissionStatus.Granted;
        }
        private int exceptionCount;
        /// <summary>
        /// Each tick reads the cts field anew, so cancelling the current source stops the timer on
        /// its next tick; returning false ends a Device.StartTimer loop.
        /// </summary>
        public void timer()
        {
            cts = new CancellationTokenSource();
            Device.StartTimer(TimeSpan.FromSeconds(60), () => {
                if (!cts.IsCancellationRequested)
                {
                    // The location check is started without waiting for it, so the tick returns at
                    // once.
                    GetCurrentLocation();
                    return true;
                }
                return false;
            });
        }
        /// <summary>
        /// Cancelling stops the timer and any pending location request. The handler is detached, so
        /// a later visit does not add the same steps twice.
        /// </summary>
        protected override void OnDisappearing()
        {
            if (cts != null && !cts.IsCancellationRequested)
                cts.Cancel();
            if (CrossDeviceSensors.Current.Pedometer.IsSupported) CrossDeviceSensors.Current.Pedometer.StopReading();
            CrossDeviceSensors.Current.Pedometer.OnReadingChanged -= ReadingChanged;
            base.OnDisappearing();
        }

        /// <summary>
        /// The action button does whatever the last error or permission path set; with nothing set
        /// it goes back one page.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            if (ActionButtonAction is null) Shell.Current.GoToAsync("..");
            else ActionButtonAction();
        }
    }
}
