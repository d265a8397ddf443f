/*
 * Shows the About HTML in the Details web view each time the page appears. It picks an embedded
 * resource by the current resource culture: first "About_<two-letter code>.html", then the plain
 * "About.html". If neither yields any content, it reports an error through NApp.Error and leaves
 * the view's source as it was.
 */
using System;
using System.IO;
using System.Reflection;
using AlneTra.ZalteVan.ViewModels;
using AlneTra.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace AlneTra.ZalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // The binding context is set before InitializeComponent, so bindings declared in XAML
            // resolve against AboutViewModel as soon as they are created.
            BindingContext = new AboutViewModel();
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            {
                var htmlSource = new HtmlWebViewSource();

                var assembly = GetType().GetTypeInfo().Assembly;

                var currentCultureInfo = AppResources.Culture.TwoLetterISOLanguageName;
                var resourceFileName = "About";
                // The resource name starts with the assembly's simple name, the text before the
                // first comma of FullName. For example, "About_ru.html" under ZalteVan.Files.
                using(Stream stream = assembly.GetManifestResourceStream($"{assembly.FullName.Substring(0, assembly.FullName.IndexOf(","))}.ZalteVan.Files.{resourceFileName}_{currentCultureInfo}.html")) {
                    // GetManifestResourceStream returns null when no resource has that name, so a
                    // missing translation just leaves Html empty.
                    if (stream != null)
                    {
                        using (var reader = new System.IO.StreamReader(stream))
                        {
                            htmlSource.Html = reader.ReadToEnd();
                        }
                    }
                }

                // An empty localized file also triggers this fallback, not only a missing one.
                if (string.IsNullOrEmpty(htmlSource.Html))
                {
                    using (Stream stream = assembly.GetManifestResourceStream($"{assembly.FullName.Substring(0, assembly.FullName.IndexOf(","))}.ZalteVan.Files.{resourceFileName}.html")){
                        if (stream != null){
                            using (var reader = new System.IO.StreamReader(stream)){
                                htmlSource.Html = reader.ReadToEnd();
                            }
                        }
                    }
                }

                if (string.IsNullOrEmpty(htmlSource.Html)){
                    // Returning here skips the assignment to Details.Source.
                    AlneTra.NApp.Error(resourceFileName + " Not Found");
                    return;
                }
                Details.Source = htmlSource;
            }
        }
    }
}
