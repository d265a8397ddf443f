/*
 * Builds the markdown view for the detail page's description. The view binds its markdown text to
 * the Description property and renders each paragraph through a template that yields word-wrapped
 * paragraphs at font size 12. Paragraph styling comes from a "LabelStyle" resource, taken from the
 * page first and from the application second.
 */
using MdView.Templates;
using AlneTra.Converters;
using AlneTra.Models;
using AlneTra.Services;
using AlneTra.ViewModels.Detail;
using Syncfusion.SfRotator.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace AlneTra.Views
{
    public partial class DetailPage : ContentPage
    {
        /// <summary>
        /// Same settings as CreateDescriptionParagraph except a font size of 15 instead of 12.
        /// </summary>
        private Paragraph CreateParagraph()
        {
            var paragraph = new Paragraph();
            paragraph.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            paragraph.SetValue(Label.FontSizeProperty, 15d);
            paragraph.Style = GetLabelStyle();
            paragraph.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
            paragraph.SetValue(Label.LineHeightProperty, 1d);
            return paragraph;
        }

        private MdView.MdView CreateDescriptionMarkdown()
        {
            var markdown = new MdView.MdView
            {
                StyleId = "markdown",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            markdown.SetValue(StackLayout.SpacingProperty, 0d);
            // The path is resolved against the view's inherited BindingContext.
            markdown.SetBinding(MdView.MdView.MarkdownProperty, new Binding(nameof(DetailPageViewModel.Description)));
            // The template calls CreateDescriptionParagraph for each instantiation, so every
            // markdown paragraph gets its own Paragraph.
            markdown.SetValue(MdView.MdView.ParagraphTemplateProperty, new DataTemplate(CreateDescriptionParagraph));
            return markdown;
        }

        private Paragraph CreateDescriptionParagraph()
        {
            var paragraph = new Paragraph();
            paragraph.SetDynamicResource(Label.FontFamilyProperty, "Montserrat-Medium");
            paragraph.SetValue(Label.FontSizeProperty, 12d);
            paragraph.Style = GetLabelStyle();
            paragraph.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
            paragraph.SetValue(Label.LineHeightProperty, 1d);
            return paragraph;
        }

        private Style GetLabelStyle()
        {
            // A page-level LabelStyle wins; otherwise the application dictionary's indexer is
            // used, which throws if the key is missing there too.
            if (Resources.TryGetValue("LabelStyle", out var style))
                return (Style)style;
            return (Style)Application.Current.Resources["LabelStyle"];
        }
    }
}
