namespace AlneTra.Carousel.Models
{
    /// <summary>
    /// A corner of the area a pedometer campaign counts steps in.
    /// </summary>
    public class GeoCoordinate
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
