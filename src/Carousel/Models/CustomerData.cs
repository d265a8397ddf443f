using AlneTra;
using System;
using System.Collections.Generic;

namespace Carousel.Models
{
    /// <summary>
    /// The customer returned by a validated login, with the balances of the card.
    /// </summary>
    public class CustomerData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public Gender Gender { get; set; }
        public DateTime Birthdate { get; set; }
        public string CardNo { get; set; }
        public int CardId { get; set; }
        public string ReferenceCode { get; set; }
        public List<CardBalance> CardBalance { get; set; }
    }
}
