/*
 * Loads, edits and saves the signed-in user's profile: name, surname, gender, email and mobile. On
 * each appearance the page GETs rest/user/profile and fills its fields. On save, the fields are
 * checked locally in a fixed order, then PUT back to the same endpoint. Failures are recorded both
 * as an analytics event and in the lastError preference before the page navigates to login, error
 * or back. The gender tab selection is shared state: it sets the button colours and becomes the
 * male flag in the PUT body.
 */
using System;
using System.Net;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.AppCenter.Analytics;
using Nebula.Cards;
using Nebula.Common;
using Nebula.Forms;
using Nebula.Utils;
using Sharpnado.Tabs;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using System.Collections.Generic;

namespace AlneTra.Carousel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilePage : ContentPage
    {
        private static readonly Regex emailRegex = new Regex(
            @"^(?!\.)(?!.*\.$)(?!.*?\.\.)[A-Za-z0-9._-]{1,50}@[A-Za-z0-9]+\.[A-Za-z._-]{1,30}$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>
        /// InitializeComponent must run first, because every lookup below reads controls it
        /// creates. The tab indexes assume two gender tabs and four host tabs, in that order.
        /// </summary>
        public ProfilePage()
        {
            InitializeComponent();
            var localise = GlobalResources.LocalisationPlatform.CurrentResources;


            // The label is looked up by name through the email control rather than through a
            // generated field.
            Label emailLabel = email.FindByName<Label>("emailLabel");
            emailLabel.Text = localise.GetResourceValue(Keys.email_write_email);
            ((Button)TabGender.Tabs[0]).Text = localise.GetResourceValue(Keys.male);
            ((Button)TabGender.Tabs[1]).Text = localise.GetResourceValue(Keys.female);
            ((Button)TabHost.Tabs[0]).Text = localise.GetResourceValue(Keys.personal_data);
            ((Button)TabHost.Tabs[1]).Text = localise.GetResourceValue(Keys.profile);
            ((Button)TabHost.Tabs[2]).Text = localise.GetResourceValue(Keys.change_mail);
            ((Button)TabHost.Tabs[3]).Text = localise.GetResourceValue(Keys.change_password);
        }

        /// <summary>
        /// Set to the gender tab index whenever the selection changes.
        /// </summary>
        private int AuxGenderSelector;
        /// <summary>
        /// Indexed by gender tab position, so it needs at least as many entries as TabGender has
        /// tabs.
        /// </summary>
        public readonly string[] colors = { "#FF0058c4", "#00D500" };

        protected override void OnAppearing()
        {
            // The load is started without awaiting it, so base.OnAppearing runs while the request
            // is still pending. The fields fill in whenever the response arrives.
            _ = GetUserProfile();
            base.OnAppearing();
        }

        /// <summary>
        /// Every outcome other than success navigates away. A response with Success false, or no
        /// response at all, pushes LoginPage. An HTTP failure pushes LoginPage on 401 and pops the
        /// page otherwise.
        /// </summary>
        public async Task GetUserProfile()
        {
            var localise = GlobalResources.LocalisationPlatform.CurrentResources;
            try
            {
                // The response is dynamic JSON, so a missing member fails only at run time, when
                // it is read.
                dynamic serviceResult = await Global.encKm.SecondaryClient.Request("rest/user/profile")
                    .WithHeader("Operation", ServiceOperation.Get)
                    .GetAsync().ReceiveJson();
               
                if (serviceResult != null)
                {
                    if (serviceResult.Success)
                    {
                        // Fields left null by the server keep whatever text the control already
                        // had.
                        if ((string)serviceResult.Data.user.name != null)
                        {
                            name.Text = (string)serviceResult.Data.user.name;
                        }
                        if ((string)serviceResult.Data.user.surname != null)
                        {
                            surname.Text = (string)serviceResult.Data.user.surname;
                        }
                        // The male flag is cast to bool without a null check. true selects tab 0
                        // and false selects tab 1, which also fires the gender handler and
                        // recolours the buttons.
                        if ((bool)serviceResult.Data.user.male)
                        {
                            TabGender.SelectedIndex = 0;
                        }
                        else
                        {
                            TabGender.SelectedIndex = 1;
                        }
                        if ((string)serviceResult.Data.user.email != null)
                        {
                            email.Text = (string)serviceResult.Data.user.email;
                        }
                        if ((string)serviceResult.Data.user.mobile != null)
                        {
                            mobile.Text = (string)serviceResult.Data.user.mobile;
                        }
                    }
                    else
                    {
                        string errors = string.Empty;
                        foreach (var error in serviceResult.Errors)
                        {
                            // Each error key gets a hyphen on both sides, so keys A and B give
                            // "-A--B-".
                            errors = $"{errors}-{error.Key}-";
                        }
                        Analytics.TrackEvent("Error", new System.Collections.Generic.Dictionary<string, string> {
                                    { "Api", $"rest/user/profile" },
                                    { "Errors", errors }
                                });
                        // The message is stored before pushing LoginPage, presumably so it can be
                        // read back from the lastError preference.
                        AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n{errors}\n({Global.encKm.appVersion})");
                        await Navigation.PushAsync(new LoginPage(), true);
                    }
                }
                else
                {
                    Dictionary<string, string> d = new Dictionary<string, string>(){
                   { "Api", $"rest/user/profile" }
                   };
                    Analytics.TrackEvent("Error", d);
                    AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})");
                    await Navigation.PushAsync(new LoginPage(), true);
                }
            }
            catch (FlurlHttpException e)
            {
                // Response is null when no HTTP response was received, such as a connection
                // failure. Status is then null and the default branch runs.
                var status = e.Call.Response?.StatusCode;
                AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.connection_density_error)}\n({Global.encKm.appVersion})");
                Analytics.TrackEvent("Error", new System.Collections.Generic.Dictionary<string, string> {
                    { "Api", $"rest/user/profile" },
                    { "Flurl Message", e.Message} 
                });
                switch (status)
                {
                    case HttpStatusCode.Unauthorized:
                        await Navigation.PushAsync(new LoginPage(), true);
                        break;
                    default:
                        await Navigation.PopAsync();
                        break;
                }
            }
        }

        /// <summary>
        /// Paints the selected tab with its colour from colors and white text. Every other tab gets
        /// a white background and black text.
        /// </summary>
        private void TabGender_SelectedTabIndexChanged(System.Object sender, System.EventArgs e)
        {
            int selectedTabIndex = AuxGenderSelector = ((TabHostView)sender).SelectedIndex;

            for (int i = 0; i < TabGender.Tabs.Count; i++)
            {
                Button btn = (Button)TabGender.Tabs[i];
                if (i == selectedTabIndex)
                {
                    btn.BackgroundColor = Color.FromHex(colors[i]);
                    btn.TextColor = Color.White;
                }
                else
                {
                    btn.BackgroundColor = Color.White;
                    btn.TextColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Shared by several entries and told apart by StyleId. It clears that field's validation
        /// message, which btnSave_Clicked sets.
        /// </summary>
        private void name_TextChanged(Object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;

            switch (entry.StyleId)
            {
                case "name":
                    nameHelper.HelperText = null;
                    break;
                case "surname":
                    surnameHelper.HelperText = null;
                    break;
                case "email":
                    emailHelper.HelperText = null;
                    break;
                case "mobile":
                    // Keeps only the digits, so "31-2 3" becomes "3123".
                    mobile.Text = string.Join(string.Empty, e.NewTextValue.Where(c=> char.IsDigit(c))); ;
                    mobileHelper.HelperText = null;
                    break;
                default:
                    break;
            }
            // The handler removes itself from the entry, so only the first text change after it
            // was attached clears the message or filters digits.
            entry.TextChanged -= name_TextChanged;
        }

        /// <summary>
        /// Focusing the password control moves focus to the email entry instead.
        /// </summary>
        void password_Focused(System.Object sender, System.EventArgs e)
        {
            email.Focus();
        }

        /// <summary>
        /// The first failing check shows its message, focuses its field and stops, so only one
        /// error shows at a time. Only when all checks pass is ReloadUserData started.
        /// </summary>
        private void btnSave_Clicked(Object sender, EventArgs e)
        {
            var localise = GlobalResources.LocalisationPlatform.CurrentResources;
            // A null name skips the check, but an empty string has length 0 and is rejected. The
            // allowed range is 2 to 50 characters.
            if (name.Text != null && (name.Text.Length < 2 || name.Text.Length>50))
            {
                nameHelper.HelperText = localise.GetResourceValue(Keys.valid_name_required);
                name.Focus();
                return;
            }
            // Same rule as name, but the minimum is 3 characters.
            if (surname.Text != null && (surname.Text.Length < 3||surname.Text.Length>50 ))
            {
                surnameHelper.HelperText = localise.GetResourceValue(Keys.valid_surname_required);
                surname.Focus();
                return;
            }
            // An empty or null email is allowed and is sent as null.
            if (!string.IsNullOrEmpty(email.Text))
            {
                if (!emailRegex.IsMatch(email.Text))
                {
                    emailHelper.HelperText = localise.GetResourceValue(Keys.valid_email_required);
                    email.Focus();
                    return;
                }
            }
            if (!string.IsNullOrEmpty(mobile.Text))
            {
                // The number needs more than 6 characters, must start with 3, and its second digit
                // must be 1, 2, 3 or 5. "3123456" passes, while "3412345" and "312345" fail.
                if (!
                    (
                        mobile.Text.Length>6
                        && (mobile.Text[0] == '3' && (mobile.Text[1] == '1' || mobile.Text[1] == '2' || mobile.Text[1] == '3' || mobile.Text[1] == '5'))
                    )
                )
                {
                    mobileHelper.HelperText = localise.GetResourceValue(Keys.valid_phone_required);
                    mobile.Focus();
                    return;
                }
            }
            // async void, so the save is not awaited and btnSave_Clicked returns at once.
            ReloadUserData();
        }

        /// <summary>
        /// Sends the current field values and shows a confirmation page or an error page. The save
        /// button stays disabled until the request ends, whatever the outcome.
        /// </summary>
        public async void ReloadUserData()
        {
            var localise = GlobalResources.LocalisationPlatform.CurrentResources;
            try
            {
                // Disabling the button before the await keeps a second click from sending a second
                // PUT while this one is pending.
                btnSave.IsEnabled = false;

                // Empty strings are sent as null. Null text stays null. male is true only when
                // gender tab 0 is selected.
                dynamic response = await Global.encKm.SecondaryClient.Request("rest/user/profile")
                    .WithHeader("Operation", ServiceOperation.Update)
                    .PutJsonAsync(new
                    {
                        name = name.Text == "" ? null : name.Text,
                        surname = surname.Text == "" ? null : surname.Text,
                        email = email.Text == "" ? null : email.Text,
                        mobile = mobile.Text == "" ? null : mobile.Text,
                        male = TabGender.SelectedIndex == 0 ? true : false
                    })
                    .ReceiveJson();

                if (response != null)
                {
                if (response.Success)
                {
                    // The confirmation page gets this page and its binding context. return skips
                    // the error handling but still runs the finally block.
                    await Navigation.PushAsync(new ConfirmationPage
                    {
                        BindingContext = this.BindingContext,
                        Title = GlobalResources.LocalisationPlatform
                            .CurrentResources
                            .GetResourceValue(Keys.user_data_updated),
                        ResisterPage = this
                    }, true);
                    return;
                }
                else
                {
                    // Errors are joined the same way as in GetUserProfile, but the stored message
                    // leaves them out; only analytics receives them.
                    string errors = string.Empty;

                    foreach (var error in response.Errors)
                    {
                        errors = $"{errors}-{error.Key}-";
                    }

                    Analytics.TrackEvent("Error", new System.Collections.Generic.Dictionary<string, string> {
                        { "Api", $"rest/user/profile" },
                        { "BindingContext", $"User.male:_{TabGender.SelectedIndex == 0}_" },
                        { "Errors", errors }
                    });

                    // The stored message and the ErrorPage message are built identically.
                    AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})");

                    await Navigation.PushAsync(new ErrorPage()
                    {
                        Message = $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})"
                    });
                }
                }
                else
                {
                    AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})");

                    Dictionary<string, string> d = new Dictionary<string, string>(){
                        { "Api", $"rest/user/profile" },
                        { "BindingContext", $"User.male:_{TabGender.SelectedIndex == 0}_" }
                    };
                    Analytics.TrackEvent("Error", d);

                    await Navigation.PushAsync(new ErrorPage()
                    {
                        Message = $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})"
                    });
                }
            }
            catch (FlurlHttpException exception)
            {
                // Unlike the load path, an HTTP failure here only records the error and stays on
                // the page. No navigation happens.
                var status = exception.Call.Response?.StatusCode;

                AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.connection_density_error)}\n({Global.encKm.appVersion})");

                Analytics.TrackEvent("Error", new System.Collections.Generic.Dictionary<string, string> {
                    { "Api", $"rest/user/profile" },
                    { "Flurl Message", exception.Message},
                    { "BindingContext", $"U.male:_{TabGender.SelectedIndex == 0}_" }
                });
            }
            catch (Exception)
            {
                // Any other exception is also handled here: it is logged without its message, and
                // the page stays as it is.
                AppSettingsManager.SetPreference(Global.lastError, $"{localise.GetResourceValue(Keys.API_sorry_unknown_error)}\n({Global.encKm.appVersion})");

                Analytics.TrackEvent("Error", new System.Collections.Generic.Dictionary<string, string> {
                    { "Api", $"rest/user/profile" },
                    { "BindingContext", $"User.male:_{TabGender.SelectedIndex == 0}_" }
                });
            }
            finally
            {
                // Runs on every path, so the button is enabled again after success, failure or any
                // exception.
                btnSave.IsEnabled = true;
            }
        }

        /// <summary>
        /// Attached as a tap handler; it performs no action.
        /// </summary>
        private void Image_Tapped(System.Object sender, System.EventArgs e)
        {
        }
    }
}
