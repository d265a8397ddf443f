/*
 * Plain data holder with an identifier, display text and a description.
 */
namespace AlneTra.ZalteVan.Models
{
    public class Item
	{
        public string Id { get; set; }
		public string Text { get; set; }
		public string Description { get; set; }
	}
}
