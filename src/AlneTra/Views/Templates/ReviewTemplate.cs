using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace AlneTra.Views.Templates
{
    /// <summary>
    /// One row of a product's reviews (FeedbackView): the review text the row is bound to.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class ReviewTemplate : Grid
    {
        public ReviewTemplate()
        {
            var review = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.WordWrap
            };
            review.SetDynamicResource(Label.TextColorProperty, "Gray-800");
            review.SetBinding(Label.TextProperty, ".");
            Children.Add(review);
        }
    }
}
