// Stands in for the MdView package: Markdown text is shown as one Label per paragraph
// (paragraphs are split on blank lines; the lines of a paragraph are joined by spaces). Other
// Markdown marks are shown as written.
using System;
using System.Linq;
using Xamarin.Forms;
using MdView.Templates;

namespace MdView
{
    /// <summary>A stack of paragraph labels made from Markdown; ParagraphTemplate makes each label.</summary>
    public class MdView : StackLayout
    {
        public static readonly BindableProperty MarkdownProperty = BindableProperty.Create(
            nameof(Markdown), typeof(string), typeof(MdView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MdView)bindable).Render());

        public static readonly BindableProperty ParagraphTemplateProperty = BindableProperty.Create(
            nameof(ParagraphTemplate), typeof(DataTemplate), typeof(MdView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((MdView)bindable).Render());

        public string Markdown
        {
            get => (string)GetValue(MarkdownProperty);
            set => SetValue(MarkdownProperty, value);
        }

        public DataTemplate ParagraphTemplate
        {
            get => (DataTemplate)GetValue(ParagraphTemplateProperty);
            set => SetValue(ParagraphTemplateProperty, value);
        }

        private void Render()
        {
            MarkdownRenderer.Render(this, Markdown, ParagraphTemplate);
        }
    }

    /// <summary>
    /// Markdown whose Templates hold, under MarkdownTokenTypes.Paragraph, the DataTemplate that
    /// makes each paragraph label.
    /// </summary>
    public class Markdown : StackLayout
    {
        public static readonly BindableProperty MarkdownTextProperty = BindableProperty.Create(
            nameof(MarkdownText), typeof(string), typeof(Markdown), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Markdown)bindable).Render());

        private ResourceDictionary templates;

        public string MarkdownText
        {
            get => (string)GetValue(MarkdownTextProperty);
            set => SetValue(MarkdownTextProperty, value);
        }

        public ResourceDictionary Templates
        {
            get => templates;
            set
            {
                templates = value;
                Render();
            }
        }

        private void Render()
        {
            object template = null;
            Templates?.TryGetValue(MarkdownTokenTypes.Paragraph, out template);
            MarkdownRenderer.Render(this, MarkdownText, template as DataTemplate);
        }
    }

    internal static class MarkdownRenderer
    {
        private static readonly string[] BlankLines = { "\n\n" };

        /// <summary>Replaces the layout's children with one label per paragraph of the text.</summary>
        public static void Render(StackLayout layout, string text, DataTemplate paragraphTemplate)
        {
            layout.Children.Clear();
            if (string.IsNullOrWhiteSpace(text))
                return;

            var lines = text.Replace("\r\n", "\n").Split('\n').Select(line => line.Trim());
            var paragraphs = string.Join("\n", lines).Split(BlankLines, StringSplitOptions.RemoveEmptyEntries);
            foreach (var paragraph in paragraphs)
            {
                var label = paragraphTemplate?.CreateContent() as Label ?? new Paragraph();
                label.Text = paragraph.Trim('\n').Replace('\n', ' ');
                layout.Children.Add(label);
            }
        }
    }
}

namespace MdView.Templates
{
    /// <summary>The label of one Markdown paragraph.</summary>
    public class Paragraph : Label
    {
    }

    /// <summary>Keys of the templates that a Markdown view looks up.</summary>
    public static class MarkdownTokenTypes
    {
        public const string Paragraph = "paragraph";
    }
}
