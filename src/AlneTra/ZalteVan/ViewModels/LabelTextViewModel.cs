/*
 * A plain label-and-text pair with no change notification, used for rows such as the about lines.
 */
namespace AlneTra.ZalteVan.ViewModels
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
