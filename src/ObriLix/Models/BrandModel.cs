namespace ObriLix.Models
{
    /// <summary>
    /// A brand of the brand list; Id 0 is the client-side "all" chip.
    /// </summary>
    public class BrandModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string ImageLink { get; set; }
        public string Group { get; set; }
    }
}
