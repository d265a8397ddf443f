/*
 * Holds a caption and its text. AboutViewModel builds one for each line it shows.
 */
namespace AlneTra.Carousel.ViewModels
{
    public class LabelTextViewModel
    {
        public string Label { get; set; }

        public string Text { get; set; }

        public LabelTextViewModel(string label, string text)
        {
            Label = label;
            Text = text;
        }
    }
}
