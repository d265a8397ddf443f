namespace AlneTra.Models
{
    /// <summary>
    /// The merchant sector chosen in the app (NApp.Services.MerchantSectorModel); it holds no
    /// data of its own yet.
    /// </summary>
    public class Product
    {
    }
}
