/*
 * Merchant shop record holding contact details, addresses, tax and bank data, optional country,
 * city and brand ids, a raw picture byte array, membership and terminal activation dates, custom
 * and flag fields, a status, and creation audit data.
 */
using System;

namespace Carousel.Models
{
    public class ShopModel
    {
        public int Id { get; set; }
        public int EntityId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Officer { get; set; }
        public string Phone { get; set; }
        public string MobilePhone { get; set; }
        public string Fax { get; set; }
        public string BillingAddress { get; set; }
        public string Address { get; set; }
        public string Street { get; set; }
        /// <summary>
        /// Nullable, like CityId and BrandId, so a missing value is null rather than zero.
        /// </summary>
        public int? CountryId { get; set; }
        public int? CityId { get; set; }
        public string Zip { get; set; }
        public string Email { get; set; }
        public string Coordinates { get; set; }
        /// <summary>
        /// Raw image bytes are kept inline, so each shop object carries its full picture.
        /// </summary>
        public Byte[] Picture { get; set; }
        public string TaxNo { get; set; }
        public string TaxOffice { get; set; }
        public int TimeZoneId { get; set; }
        public int SegmentId { get; set; }
        public int? BrandId { get; set; }
        public string BankAccountNumber { get; set; }
        public DateTime MemberShipDate { get; set; }
        public DateTime? TerminalActivationDate { get; set; }
        public string Custom1 { get; set; }
        public string Custom2 { get; set; }
        public int Flag1 { get; set; }
        public int Status { get; set; }
        public DateTime CreatedDate { get; set; }
        public int CreatedBy { get; set; }
        public string CreatedIp { get; set; }
    }
}
