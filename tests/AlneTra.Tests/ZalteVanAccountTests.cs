/*
 * Drives the ZalteVan flavour of the app on a headless phone against a loyalty server that each
 * test starts for itself, and checks both what the phone shows and what the server stored. Each
 * step is a text command given to Phone.Run, which returns the screen as text; PageType and
 * LastOpened then tell which page the app is on and what it last dialled or opened. The tests seed
 * or read the server's store directly only inside lock (server.Store). Customers.Activated creates
 * an activated account, and Customers.ZalteVanLoggedIn or ZalteVanInEnglish hands back a phone
 * already logged in or ready at the login page. The tests run the jobs from start to new PIN
 * first, then the input checks those jobs rest on.
 */
using System;
using System.Linq;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // ZalteVan: the start, logging in and out, signing up, activation and a new PIN.
    public class ZalteVanAccountTests
    {
        /// <summary>
        /// Full page type names, compared with phone.PageType after a step to learn where the app
        /// went.
        /// </summary>
        const string Campaigns = "AlneTra.ZalteVan.Views.CampaignsPage";
        const string Login = "AlneTra.ZalteVan.Views.LoginPage";

        // Fills the sign-up form as the user does and sends it.
        static string SignUp(Phone phone, string mobile, string password = "1357", string password2 = "1357", string email = "leyla@example.com")
        {
            // This opens the register page from the login page, so it has to come before any of
            // the typing.
            phone.Run("tap Signup");
            phone.Run("type name Leyla");
            phone.Run("type surname Mammadova");
            // Choosing FEMALE is what the server stores as Gender 2, as the sign-up test checks.
            phone.Run("tap FEMALE");
            phone.Run("tap Day");
            // The date is typed in ISO form and comes back on the server as 1990-05-06.
            phone.Run("type datePicker 1990-05-06");
            phone.Run("type email " + email);
            phone.Run("type mobile " + mobile);
            phone.Run("type password " + password);
            phone.Run("type password2 " + password2);
            return phone.Run("tap newPasswordButton");
        }

        [Fact]
        public void AnOlderAppIsSentToTheStoreAndGoesNoFurther()
        {
            using var server = LoyaltyServer.Start();
            // The parameter is seeded before the Phone is created, so the very first start already
            // sees it and stops at the update alert.
            lock (server.Store)
                server.Store.Seed.EntityParameters["UpgradeRequiredAndroid"] = "2.0.0";
            using var phone = new Phone("ZalteVan", server.Url);
            Assert.Contains("dialog: alert \"Information\" \"Your software is not up to date.", phone.Run("show"));
            // Answering Ok opens the Play Store page, and the app stays on the loading page
            // instead of going on to login.
            phone.Run("answer Ok");
            Assert.StartsWith("open: https://play.google.com/store/apps/details?id=", phone.LastOpened);
            Assert.Equal("AlneTra.ZalteVan.Views.LoadingPage", phone.PageType);
        }

        [Fact]
        public void AStoredLoginIsLoggedInAgainAtTheNextStart()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            // "start" starts the app again on the same phone, so the login it stored is used
            // without typing.
            phone.Run("start");
            Assert.Equal(Campaigns, phone.PageType);
            Assert.Contains("Entry name \"Ayla\"", phone.Run("menu Profile"));
            // Once the server no longer takes the stored PIN, the start ends on the login page.
            lock (server.Store)
                server.Store.FindCustomer("501234567").Password = "9999";
            phone.Run("start");
            Assert.Equal(Login, phone.PageType);
        }

        [Fact]
        public void ANewerNotificationOpensTheNotificationsAtTheNextStart()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            lock (server.Store)
                server.Store.Seed.Notifications.Add(new Notification { Subject = "New prize", Body = "A new prize is waiting.", BeginDate = DateTime.Today, SentDate = DateTime.Now });
            var screen = phone.Run("start");
            Assert.Equal("AlneTra.ZalteVan.Views.NotificationPage", phone.PageType);
            Assert.Contains("Label \"New prize\"", screen);
        }

        [Fact]
        public void LoggingInWithMobileAndPinOpensTheCampaignsAsTheCustomer()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            Assert.Equal(Campaigns, phone.PageType);
            // The profile shows the nine typed digits grouped as "50 123 45 67".
            Assert.Contains("Entry mobile \"50 123 45 67\"", phone.Run("menu Profile"));
        }

        [Fact]
        public void TheLanguageLabelsChangeTheTexts()
        {
            using var server = LoyaltyServer.Start();
            using var phone = new Phone("ZalteVan", server.Url);
            // AZ is tapped first and already shows the default texts, then each label switches the
            // login button's text at once.
            Assert.Contains("Button loginButton \"Daxil ol\"", phone.Run("tap lbLanguageAZ"));
            Assert.Contains("Button loginButton \"Войти\"", phone.Run("tap lbLanguageRU"));
            Assert.Contains("Button loginButton \"Login\"", phone.Run("tap lbLanguageEN"));
        }

        [Fact]
        public void AGuestSkipsTheLoginAndCanSignUpFromTheMenu()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap Skip");
            Assert.Equal(Campaigns, phone.PageType);
            // For a guest the screen lists the menu entries that exist, Main, About and Signup, in
            // place of the asked-for Profile.
            Assert.Contains("(menu: Main, About, Signup)", phone.Run("menu Profile"));
            phone.Run("menu Signup");
            // Signup from the guest menu lands on the login page rather than the register form.
            Assert.Equal(Login, phone.PageType);
        }

        [Fact]
        public void LoggingOutForgetsTheStoredLogin()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            var screen = phone.Run("menu Back to Exit");
            Assert.Equal(Login, phone.PageType);
            // After logging out the mobile entry is empty, and the restart below stays on login,
            // so nothing is remembered.
            Assert.Contains("Entry mobile \"\"", screen);
            phone.Run("start");
            Assert.Equal(Login, phone.PageType);
        }

        // The next customer on the phone sees no notification of the one who logged out.
        [Fact]
        public void LoggingOutLeavesNoNotificationToTheNextCustomer()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            // The second customer is given an email of its own.
            Customers.Activated(server, "507654321", "4321", "leyla@example.com");
            lock (server.Store)
                server.Store.Seed.Notifications.Add(new Notification { Mobile = "501234567", Subject = "Only for Ayla", Body = "Your gift.", BeginDate = DateTime.Today, SentDate = DateTime.Now });
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            Assert.Contains("Label \"Only for Ayla\"", phone.Run("tab Notifications"));
            phone.Run("menu Back to Exit");
            phone.Run("type mobile 507654321");
            phone.Run("type password 4321");
            phone.Run("tap loginButton");
            var screen = phone.Run("tab Notifications");
            // The seeded "Weekend offer" is still listed, so the second customer does get a list,
            // just without the first one's own notification.
            Assert.Contains("Label \"Weekend offer\"", screen);
            Assert.DoesNotContain("Only for Ayla", screen);
        }

        // A customer who was never sent a notification logs in, and again at the next start.
        [Fact]
        public void ACustomerWithoutNotificationsLogsIn()
        {
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Notifications.Clear();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanLoggedIn(server, "501234567", "1234");
            Assert.Equal(Campaigns, phone.PageType);
            phone.Run("start");
            Assert.Equal(Campaigns, phone.PageType);
        }

        [Fact]
        public void SigningUpSendsAnActivationCodeAndAsksForIt()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            var screen = SignUp(phone, "502223344");
            Assert.Equal("AlneTra.ZalteVan.Views.ActivationPage", phone.PageType);
            Assert.Contains("Entry mobile \"50 222 33 44\"", screen);
            lock (server.Store)
            {
                var customer = server.Store.FindCustomer("502223344");
                // Comparing all six values in one tuple shows which field went wrong; the 2 comes
                // from tapping FEMALE.
                Assert.Equal(("Leyla", "Mammadova", 2, new DateTime(1990, 5, 6), "leyla@example.com", "1357"),
                    (customer.Name, customer.Surname, customer.Gender, customer.Birthdate, customer.Email, customer.Password));
                Assert.False(customer.Activated);
                // The SMS to the new mobile has to contain the code stored for that customer.
                Assert.Contains(server.Store.Sent, m => m.To == "502223344" && m.Text.Contains(customer.ActivationCode));
            }
        }

        [Fact]
        public void TheSmsCodeActivatesTheAccount()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            SignUp(phone, "502223344");
            lock (server.Store)
                phone.Run("type password " + server.Store.FindCustomer("502223344").ActivationCode);
            var screen = phone.Run("tap btnActivate");
            // The "(passed …)" note shows the animation page was shown on the way to the login
            // page.
            Assert.Contains("(passed AlneTra.ZalteVan.Views.AnimationPage", screen);
            Assert.Equal(Login, phone.PageType);
            lock (server.Store)
                Assert.True(server.Store.FindCustomer("502223344").Activated);
        }

        // The code can be asked for again only once the five minutes of the first one have run out.
        [Fact]
        public void ANewCodeCanBeAskedForOnceTheFirstHasRunOut()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            SignUp(phone, "502223344");
            // Right after sign-up the resend button is disabled.
            Assert.Contains("Button btnRequestCode \"Resend Activation Code\" (disabled)", phone.Run("show"));
            // "wait 300" moves on 300 seconds, the five minutes of the first code, and the app
            // then reports it could not send a code.
            Assert.Contains("dialog: alert \"Error\" \"Can't send your activation code!", phone.Run("wait 300"));
            phone.Run("answer Accept");
            string first;
            lock (server.Store)
                first = server.Store.FindCustomer("502223344").ActivationCode;
            // Asking again makes a new code and disables the button again.
            var screen = phone.Run("tap btnRequestCode");
            Assert.Contains("Button btnRequestCode \"Resend Activation Code\" (disabled)", screen);
            lock (server.Store)
            {
                var code = server.Store.FindCustomer("502223344").ActivationCode;
                Assert.NotEqual(first, code);
                // Exactly two SMS went to the number: one at sign-up and one for the resend, and
                // the latest carries the new code.
                Assert.Equal(2, server.Store.Sent.Count(m => m.To == "502223344"));
                Assert.Contains(code, server.Store.Sent.Last().Text);
            }
        }

        [Fact]
        public void AForgottenPinIsReplacedByOneSentBySms()
        {
            using var server = LoyaltyServer.Start();
            var customer = Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanInEnglish(server);
            // The quotes let a command tap a text that has a space in it.
            phone.Run("tap \"Reset password\"");
            phone.Run("type mobile 501234567");
            var screen = phone.Run("tap newPasswordButton");
            Assert.Contains("(passed AlneTra.ZalteVan.Views.AnimationPage: An SMS with the new password was sent to your phone number.", screen);
            Assert.Equal(Login, phone.PageType);
            lock (server.Store)
            {
                // customer is the server's own record, so its Password already shows the PIN the
                // server made.
                Assert.NotEqual("1234", customer.Password);
                // The last SMS is exactly "Your new password is <PIN>."
                Assert.Equal($"Your new password is {customer.Password}.", server.Store.Sent.Last().Text);
            }
        }

        // ---- the input checks these jobs rest on ----

        [Fact]
        public void LoginTakesOnlyAFourDigitPinAndShowsTheServersRefusal()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("type mobile 501234567");
            // Three digits fail on the phone with "Required" and nothing leaves the login page.
            phone.Run("type password 123");
            Assert.Contains("SfTextInputLayout passwordHelper hint=\"Password\" error=\"Required\"", phone.Run("tap loginButton"));
            Assert.Equal(Login, phone.PageType);
            phone.Run("type password 4321");
            // A four-digit wrong PIN does reach the server, and its refusal is shown as an alert.
            Assert.Contains("dialog: alert \"Error\" \"The mobile number or password is wrong.\"", phone.Run("tap loginButton"));
            phone.Run("answer Accept");
            phone.Run("type password 1234");
            // The same phone, after both failures, still logs in with the right PIN.
            phone.Run("tap loginButton");
            Assert.Equal(Campaigns, phone.PageType);
        }

        [Fact]
        public void SignUpChecksTheMobileThePasswordsAndTheEmail()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            // An eight-digit mobile, two different passwords and an email with no domain ending
            // are sent at once.
            var screen = SignUp(phone, "50222334", "1357", "1358", "leyla@example");
            Assert.Contains("SfTextInputLayout mobileHelper hint=\"Mobile Number\" error=\"Required\"", screen);
            Assert.Contains("SfTextInputLayout password2Helper hint=\"Retype Password\" error=\"Password does not match\"", screen);
            Assert.Contains("SfTextInputLayout emailHelper hint=\"E-mail\" error=\"Email address is not valid!\"", screen);
            Assert.Equal("AlneTra.ZalteVan.Views.RegisterPage", phone.PageType);
            lock (server.Store)
                Assert.Empty(server.Store.Customers);
        }

        [Fact]
        public void ActivationWantsTheCodeAndRefusesAWrongOne()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.ZalteVanInEnglish(server);
            SignUp(phone, "502223344");
            // Tapping activate with an empty code fails on the phone.
            Assert.Contains("SfTextInputLayout passwordHelper hint=\"Activation Code\" error=\"Required\"", phone.Run("tap btnActivate"));
            lock (server.Store)
                phone.Run("type password " + (server.Store.FindCustomer("502223344").ActivationCode == "1000" ? "1001" : "1000"));
            Assert.Contains("dialog: alert \"Error\" \"The activation code is wrong.\"", phone.Run("tap btnActivate"));
            // After the alert the code entry is emptied for a new try.
            Assert.Contains("Entry password \"\"", phone.Run("answer Accept"));
            lock (server.Store)
                Assert.False(server.Store.FindCustomer("502223344").Activated);
        }

        [Fact]
        public void ANewPinNeedsTheWholeMobileNumber()
        {
            using var server = LoyaltyServer.Start();
            var customer = Customers.Activated(server, "501234567", "1234");
            using var phone = Customers.ZalteVanInEnglish(server);
            phone.Run("tap \"Reset password\"");
            // Seven digits are not a whole mobile, so the page refuses before any request.
            phone.Run("type mobile 5012345");
            Assert.Contains("SfTextInputLayout mobileHelper hint=\"Mobile Number\" error=\"Required\"", phone.Run("tap newPasswordButton"));
            Assert.Equal("AlneTra.ZalteVan.Views.ForgotPasswordPage", phone.PageType);
            lock (server.Store)
            {
                Assert.Equal("1234", customer.Password);
                // The PIN is unchanged and no new-password SMS was sent.
                Assert.DoesNotContain(server.Store.Sent, m => m.Text.StartsWith("Your new password"));
            }
        }
    }
}
