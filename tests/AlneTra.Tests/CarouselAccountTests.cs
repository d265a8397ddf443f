/*
 * Each test starts its own LoyaltyServer and drives a "Carousel" Phone against it with text
 * commands such as type, tap, answer, tab, menu and back. Phone.Run returns the screen as text
 * after the command, so assertions match on that text, on PageType or on LastOpened. Server state
 * is set up and checked through server.Store, and every access to it here is inside lock
 * (server.Store). Customers.Activated and Customers.CarouselAtLogin set up the usual start, and
 * the helpers LoggedIn, FillSignUp and LastSms build the repeated states. Both the server and the
 * phones are disposed by using at the end of each test.
 */
using System;
using System.Linq;
using HeadlessPhone;
using Loyalty;
using Xunit;

namespace AlneTra.Tests
{
    // The Carousel account jobs on the headless phone: the start, onboarding, the membership
    // prompt, log in, guest, language, terms, sign-up, activation, new password and log out.
    public class CarouselAccountTests
    {
        /// <summary>
        /// The number is typed as ten bare digits; the entries then show it formatted, for example
        /// "(532) 111 2233".
        /// </summary>
        const string Mobile = "5321112233";

        /// <summary>
        /// Customers.Activated runs before the phone starts, so that btLogin can succeed with the
        /// same mobile and "1234". The caller owns the returned phone and disposes it.
        /// </summary>
        static Phone LoggedIn(LoyaltyServer server)
        {
            Customers.Activated(server, Mobile, "1234");
            var phone = Customers.CarouselAtLogin(server);
            phone.Run("type MobileEntry " + Mobile);
            phone.Run("type PasswordEntry 1234");
            phone.Run("tap btLogin");
            return phone;
        }

        // The sign-up form filled in as the user does, the consent boxes ticked.
        static void FillSignUp(Phone phone, string confirm = "1234", string mobile = Mobile, string email = "ayla@example.com")
        {
            // The defaults make a form that the sign-up tests accept. SignUpWantsConsent... passes
            // a mismatched confirm, a five-digit mobile and an incomplete email instead. City is
            // typed before County because the county list follows the chosen city.
            phone.Run("tap \"Sign Up!\"");
            foreach (var command in new[] { "type Name Ayla", "type Surname Demir", "type MobileNumber " + mobile, "type Password 1234",
                "type ConfirmPassword " + confirm, "type Gender Female", "type BirthDate 1990-05-17", "type Email " + email,
                "type City Adana", "type County Seyhan", "tap chkTOS", "tap chkGDPR" })
                phone.Run(command);
        }

        /// <summary>
        /// Takes the last message sent to Mobile and keeps every digit of its text, so a text with
        /// two numbers gives them run together. Last throws InvalidOperationException if nothing
        /// was sent to that number.
        /// </summary>
        static string LastSms(LoyaltyServer server) => new string(server.Sent.Last(m => m.To == Mobile).Text.Where(char.IsDigit).ToArray());

        [Fact]
        public void StartShowsTheOnboardingOrAsksForAnUpdate()
        {
            using var server = LoyaltyServer.Start();
            // The inner using disposes the first phone before the entity parameter changes, so
            // only the second phone starts after it.
            using (var phone = new Phone("Carousel", server.Url))
                Assert.Equal("AlneTra.Views.Onboarding.OnBoardingAnimationPage", phone.PageType);

            // With AndroidRecaptchaKey set to "2.0", the next phone to start shows the out-of-date
            // alert instead of the onboarding.
            lock (server.Store)
                server.Store.Seed.EntityParameters["AndroidRecaptchaKey"] = "2.0";
            using var outdated = new Phone("Carousel", server.Url);
            Assert.Contains("Your software is not up to date", outdated.Run("show"));
            // Answering Ok minimises the app, hands a play.google.com link to DeviceActions (read
            // back through LastOpened) and leaves the phone on the LoadingPage.
            var screen = outdated.Run("answer Ok");
            Assert.Contains("minimized", screen);
            Assert.Contains("play.google.com", outdated.LastOpened);
            Assert.Equal("AlneTra.Views.Splash.LoadingPage", outdated.PageType);
        }

        [Fact]
        public void OnboardingShowsThreeSlidesThenTheMembershipPrompt()
        {
            using var server = LoyaltyServer.Start();
            using var phone = new Phone("Carousel", server.Url);
            // The first slide is already on screen after start, so "show" is enough. Each tap on
            // NextButtonText then moves one slide.
            Assert.Contains("Image \"boarding1.png\"", phone.Run("show"));
            Assert.Contains("Image \"boarding2.png\"", phone.Run("tap NextButtonText"));
            Assert.Contains("Image \"boarding3.png\"", phone.Run("tap NextButtonText"));
            // The third tap leaves the last slide, which is the first point where PageType
            // changes.
            phone.Run("tap NextButtonText");
            Assert.Equal("AlneTra.Views.Login.RegistrationPopupPage", phone.PageType);
        }

        [Fact]
        public void MembershipPromptLeadsToTheLoginOrToANewPassword()
        {
            using var server = LoyaltyServer.Start();
            using (var phone = Customers.CarouselAtLogin(server))
                Assert.Equal("AlneTra.Views.Login.LoginPage", phone.PageType);
            // A second phone on the same server goes through SkipButton and btResetPassword,
            // instead of the path that CarouselAtLogin takes.
            using var member = new Phone("Carousel", server.Url);
            member.Run("tap SkipButton");
            member.Run("tap btResetPassword");
            Assert.Equal("AlneTra.Carousel.Views.ForgotPasswordPage", member.PageType);
        }

        [Fact]
        public void CustomerLogsInWithPhoneAndPassword()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server);
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
            Assert.Contains("Label \"Ayla Demir\"", phone.Run("tab Profil"));
            // A successful login leaves a session whose value is the customer's Id. The guest test
            // checks that Sessions stays empty.
            lock (server.Store)
                Assert.Contains(server.Store.FindCustomer(Mobile).Id, server.Store.Sessions.Values);
        }

        [Fact]
        public void GuestGoesHomeWithoutLoggingIn()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            // With SkipLabel the phone reaches the home page with the single tab "Ana Sayfa", and
            // no session is created.
            var screen = phone.Run("tap SkipLabel");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
            Assert.Contains("tabs: [Ana Sayfa]", screen);
            lock (server.Store)
                Assert.Empty(server.Store.Sessions);
        }

        [Fact]
        public void LanguageSheetSwitchesToTurkishWhereTheLoginWorksToo()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, Mobile, "1234");
            using var phone = Customers.CarouselAtLogin(server);
            Assert.Contains("dialog: choice \"Change language\" [English] [Türkçe]", phone.Run("tap ChangeLanguageLabel"));
            // After Türkçe is chosen, the button and the hint turn Turkish, and the formatting and
            // the login work as they do in English.
            var screen = phone.Run("answer Türkçe");
            Assert.Contains("Button btLogin \"Giriş Yap\"", screen);
            Assert.Contains("hint=\"Telefon\"", screen);
            Assert.Contains("MobileEntry \"(532) 111 2233\"", phone.Run("type MobileEntry " + Mobile));
            phone.Run("type PasswordEntry 1234");
            phone.Run("tap btLogin");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
        }

        [Fact]
        public void LoginPageShowsTheTermsAndThePrivacyNotice()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            // Privacy opens a choice. The answer text picks the option, and each option opens a
            // StaticDoc page with its own Details title.
            phone.Run("tap Privacy");
            var terms = phone.Run("answer \"Terms of Service\"");
            Assert.Equal("AlneTra.Views.StaticDocs.StaticDoc", phone.PageType);
            Assert.Contains("Details \"Terms of Service\"", terms);
            phone.Run("back");
            phone.Run("tap Privacy");
            var privacy = phone.Run("answer \"By pressing Sign up, you agree to the GDPR, Privacy policies and Terms\"");
            Assert.Equal("AlneTra.Views.StaticDocs.StaticDoc", phone.PageType);
            Assert.Contains("Details \"Privacy Notice\"", privacy);
        }

        [Fact]
        public void NewCustomerSignsUpAndGetsTheActivationCode()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            FillSignUp(phone);
            var screen = phone.Run("tap SignUpButton");
            Assert.Equal("AlneTra.Carousel.Views.ActivationPage", phone.PageType);
            Assert.Contains("Entry mobile \"(532) 111 2233\"", screen);
            lock (server.Store)
            {
                var customer = server.Store.FindCustomer(Mobile);
                // Female is stored as Gender 2. Adana and Seyhan come back as CityId 1 and
                // CountyId 1. Birthdate is compared by its Date part only.
                Assert.Equal(("Ayla", "Demir", "ayla@example.com", 2), (customer.Name, customer.Surname, customer.Email, customer.Gender));
                Assert.Equal((new System.DateTime(1990, 5, 17), (int?)1, (int?)1), (customer.Birthdate.Date, customer.CityId, customer.CountyId));
                Assert.False(customer.Activated);
                // The customer stays inactive until activation, and the code it holds appears
                // among the digits of the SMS.
                Assert.Contains(customer.ActivationCode, LastSms(server));
            }
        }

        [Fact]
        public void NewCustomerActivatesWithTheSmsCode()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            FillSignUp(phone);
            phone.Run("tap SignUpButton");
            phone.Run("type password " + LastSms(server));
            var screen = phone.Run("tap btnActivate");
            // "(passed" in the screen text shows that AnimationPage came up on the way to the
            // LoginPage where the phone ends.
            Assert.Contains("(passed AlneTra.Carousel.Views.AnimationPage", screen);
            Assert.Equal("AlneTra.Views.Login.LoginPage", phone.PageType);
            lock (server.Store)
                Assert.True(server.Store.FindCustomer(Mobile).Activated);
        }

        [Fact]
        public void ForgottenPasswordComesBySms()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, Mobile, "1234");
            using var phone = Customers.CarouselAtLogin(server);
            phone.Run("tap ForgotPasswordLabel");
            phone.Run("type mobile " + Mobile);
            Assert.Contains("An SMS with the new password was sent", phone.Run("tap newPasswordButton"));
            // The digits of the SMS are the new password itself: they match the stored password
            // and log the customer in.
            var password = LastSms(server);
            lock (server.Store)
                Assert.Equal(password, server.Store.FindCustomer(Mobile).Password);
            phone.Run("type MobileEntry " + Mobile);
            phone.Run("type PasswordEntry " + password);
            phone.Run("tap btLogin");
            Assert.Equal("AlneTra.Views.ArticleCardPage", phone.PageType);
        }

        [Fact]
        public void ProfileExitLogsOut()
        {
            using var server = LoyaltyServer.Start();
            using var phone = LoggedIn(server);
            phone.Run("tab Profil");
            var screen = phone.Run("tap Exit");
            Assert.Equal("AlneTra.Views.Login.LoginPage", phone.PageType);
            // The exit empties MobileEntry and removes the Profil tab, which the next "tab Profil"
            // reports as "no tab".
            Assert.Contains("BorderlessEntry MobileEntry \"\"", screen);
            Assert.Contains("no tab 'Profil'", phone.Run("tab Profil"));
        }

        // After the exit a guest sees nothing of the customer: no name, no history, no notification.
        [Fact]
        public void LoggingOutLeavesNothingOfTheCustomer()
        {
            using var server = LoyaltyServer.Start();
            lock (server.Store)
                server.Store.Seed.Notifications.Add(new Notification { Mobile = Mobile, Subject = "Only for Ayla", Body = "Your gift.", BeginDate = DateTime.Today, SentDate = DateTime.Now });
            using var phone = LoggedIn(server);
            phone.Run("tab Profil");
            Assert.Contains("Label \"Only for Ayla\"", phone.Run("tap \"Notifications\""));
            phone.Run("back");
            phone.Run("menu Çıkış");
            phone.Run("tap SkipLabel");
            Assert.DoesNotContain("Ayla Demir", phone.Run("tab Profil"));
            // As a guest, Transactions History raises a "Card not found." alert. It has to be
            // answered before "back" can leave the page.
            Assert.Contains("dialog: alert \"Error\" \"Card not found.\"", phone.Run("tap \"Transactions History\""));
            phone.Run("answer Accept");
            phone.Run("back");
            Assert.Contains("Label noNotifications \"No new notifications\"", phone.Run("tap \"Notifications\""));
        }

        // ---- the input checks these jobs rest on ----

        [Fact]
        public void LoginIgnoresAnEmptyOrShortPhoneAndRejectsAWrongPassword()
        {
            using var server = LoyaltyServer.Start();
            Customers.Activated(server, Mobile, "1234");
            using var phone = Customers.CarouselAtLogin(server);
            phone.Run("type PasswordEntry 1234");
            // An empty phone number and a five-digit one both fail without any dialog. Only a full
            // number with the wrong password reaches the "Login Failed" alert, whose title is
            // empty.
            Assert.DoesNotContain("dialog:", phone.Run("tap btLogin"));
            phone.Run("type MobileEntry 53211");
            Assert.DoesNotContain("dialog:", phone.Run("tap btLogin"));
            phone.Run("type MobileEntry " + Mobile);
            phone.Run("type PasswordEntry 9999");
            Assert.Contains("dialog: alert \"\" \"Login Failed\"", phone.Run("tap btLogin"));
            Assert.Equal("AlneTra.Views.Login.LoginPage", phone.PageType);
            lock (server.Store)
                Assert.Empty(server.Store.Sessions);
        }

        [Fact]
        public void SignUpWantsConsentAndChecksPasswordsPhoneAndEmail()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            FillSignUp(phone, confirm: "4321", mobile: "53211", email: "ayla@");
            // This tap unticks chkTOS, which FillSignUp ticked, so the first SignUpButton stops at
            // the Turkish consent alert. The second tap on chkTOS ticks it again, and the field
            // errors appear next.
            phone.Run("tap chkTOS");
            Assert.Contains("Üyelik Koşulları'nı ve Gizlilik Sözleşmesi'ni Kabul Etmeniz Gerekiyor", phone.Run("tap SignUpButton"));
            phone.Run("answer Ok");
            phone.Run("tap chkTOS");
            var screen = phone.Run("tap SignUpButton");
            Assert.Contains("Label \"Password does not match\"", screen);
            Assert.Contains("Label \"Required\"", screen);
            Assert.Contains("Label \"Invalid user type", screen);
            Assert.Equal("AlneTra.Views.Registration.SignupPage", phone.PageType);
            // The form stays on SignupPage, and no customer is stored under the short number.
            lock (server.Store)
                Assert.Null(server.Store.FindCustomer("53211"));
        }

        [Fact]
        public void CountyListHoldsOnlyTheChosenCitysCounties()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            phone.Run("tap \"Sign Up!\"");
            phone.Run("type City Adana");
            // Besni is not among Adana's counties, so the picker refuses it, while Seyhan is
            // accepted.
            Assert.Contains("no item 'Besni'", phone.Run("type County Besni"));
            Assert.Contains("DataFormPicker County \"Seyhan\"", phone.Run("type County Seyhan"));
        }

        [Fact]
        public void ActivationWantsTheRightCode()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            FillSignUp(phone);
            phone.Run("tap SignUpButton");
            // An empty code gives the Required error on the code field. A wrong one such as 0000
            // gives the wrong-code message. In both cases the customer stays inactive.
            Assert.Contains("passwordHelper hint=\"Activation Code\" error=\"Required\"", phone.Run("tap btnActivate"));
            phone.Run("type password 0000");
            Assert.Contains("The activation code is wrong.", phone.Run("tap btnActivate"));
            lock (server.Store)
                Assert.False(server.Store.FindCustomer(Mobile).Activated);
        }

        [Fact]
        public void NewPasswordNeedsAKnownPhone()
        {
            using var server = LoyaltyServer.Start();
            using var phone = Customers.CarouselAtLogin(server);
            phone.Run("tap ForgotPasswordLabel");
            // The button stays disabled until a mobile is typed. No customer is seeded here, so
            // the number is unknown, and server.Sent stays empty.
            Assert.Contains("newPasswordButton is disabled", phone.Run("tap newPasswordButton"));
            phone.Run("type mobile " + Mobile);
            Assert.Contains("No customer was found for this mobile number.", phone.Run("tap newPasswordButton"));
            Assert.Empty(server.Sent);
        }
    }
}
