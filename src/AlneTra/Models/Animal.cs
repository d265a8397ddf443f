/*
 * Plain data holder for an animal's name, location, details and image URL.
 */
namespace AlneTra.Models
{
    public class Animal
    {
        public string Name { get; set; }
        public string Location { get; set; }
        public string Details { get; set; }
        public string ImageUrl { get; set; }
    }
}
