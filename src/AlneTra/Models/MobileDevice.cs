/*
 * Describes the customer's phone as plain settable properties with no logic of its own; the caller
 * fills each field.
 */
namespace AlneTra.Models
{
    /// <summary>
    /// The phone a customer logs in or out with.
    /// </summary>
    public class MobileDevice
    {
        public string ApplicationVersion { get; set; }
        public int EntityId { get; set; }
        public string IMEI { get; set; }
        public string Mac { get; set; }
        public string Model { get; set; }
        public string Operator { get; set; }
        /// <summary>
        /// A long, unlike the int EntityId, so it holds values beyond int range.
        /// </summary>
        public long ReferenceNo { get; set; }
        public string Rid { get; set; }
        public string Serial { get; set; }
        public string SystemName { get; set; }
        public string SystemVersion { get; set; }
    }
}
