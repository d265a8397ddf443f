namespace ObriLix.Models
{
    /// <summary>
    /// A branch of the merchant list. Id is an int because campaigns list their merchants as
    /// ints; Coordinates reads "latitude,longitude" with a dot decimal.
    /// </summary>
    public class MerchantShortResult
    {
        public int Id { get; set; }
        public long? BrandId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Coordinates { get; set; }
    }
}
