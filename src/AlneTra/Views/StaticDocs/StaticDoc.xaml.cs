/*
 * Shows a static HTML document embedded in the assembly, preferring the version for the app's
 * current language and falling back to a language-neutral one. While the page is visible it
 * listens for "Backwards" messages, routing them to the view model's back command, and keeps
 * NApp.ModalCount raised by one.
 */
using System;
using System.IO;
using System.Reflection;
using AlneTra.Resources;
using AlneTra.Utility;
using AlneTra.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace AlneTra.Views.StaticDocs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StaticDoc : ContentPage
    {
        public StaticDoc()
        {
            InitializeComponent();
            ChatProfileViewModel viewModel = new ChatProfileViewModel();
            viewModel.VisualElement = this;
        }

        public StaticDoc(string title, string htmlName)
        : this()
        {

            (this.BindingContext as ChatProfileViewModel).Title = title;
            var source = new HtmlWebViewSource();
            var assembly = this.GetType().GetTypeInfo().Assembly;
            // read the language of the app
            string lang = AppResources.Culture.TwoLetterISOLanguageName;

            // The resource name is the assembly's short name (FullName up to its first comma) plus
            // the content path; for htmlName "terms" and lang "de" it reads
            // "<AssemblyName>.Content.terms_de.html".
            using (Stream stream = assembly.GetManifestResourceStream(assembly.FullName.Substring(0, assembly.FullName.IndexOf(",")) + ".Content." + htmlName + "_" + lang + ".html"))
            {
                if (stream != null)
                {
                    using (var reader = new StreamReader(stream))
                    {
                        source.Html = reader.ReadToEnd();
                    }
                }
            }
            if (string.IsNullOrEmpty(source.Html))
            {
                // The fallback drops the language suffix, so "terms" loads
                // "<AssemblyName>.Content.terms.html".
                using (Stream stream2 = assembly.GetManifestResourceStream(assembly.FullName.Substring(0, assembly.FullName.IndexOf(",")) + ".Content." + htmlName + ".html"))
                {
                    if (stream2 != null)
                    {
                        using (var reader = new StreamReader(stream2))
                        {
                            source.Html = reader.ReadToEnd();
                        }
                    }
                }
            }
            // If neither resource is found, an error is reported and Details keeps no source.
            if (string.IsNullOrEmpty(source.Html))
            {
                NApp.Error(htmlName + " Not Found");
                return;
            }
            Details.Source = source;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so the page does not close that
            // way.
            return true;
        }

        protected override void OnAppearing()
        {
            TrackingManager.TrackPage("Page" + GetType().Name, null);
            // Messages sent with the "Backwards" key run the view model's BackButtonCommand with
            // this page as its parameter.
            MessagingCenter.Subscribe<string>(this, "Backwards", (sender) =>
            {
                var viewModel = (this.BindingContext as ChatProfileViewModel);
                viewModel.BackButtonCommand.Execute(this);
            });

            NApp.ModalCount++;
        }

        protected override void OnDisappearing()
        {
            // Unsubscribing here pairs with the subscribe in OnAppearing, so each new appearance
            // adds no second handler.
            MessagingCenter.Unsubscribe<string>(this, "Backwards");
            NApp.ModalCount--;
        }
    }
}
