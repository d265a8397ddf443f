/*
 * Result with an error code, an error message and two lists of name-value fields. JsonProperty
 * maps the angle-bracketed JSON keys onto these properties.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Carousel.Models
{
    public class WinBonusResult
    {
        [JsonProperty("<ErrorCode>k__BackingField")]
        public string ErrorCode { get; set; }
        [JsonProperty("<ErrorMessage>k__BackingField")]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Starts empty, so JSON that lacks this key leaves an empty list rather than null.
        /// </summary>
        public List<F62Field> inputs = new List<F62Field>();
        public List<F62Field> queries = new List<F62Field>();
    }

    public class F62Field
    {
        [JsonProperty("<name>k__BackingField")]
        public string name { get; set; }
        [JsonProperty("<value>k__BackingField")]
        public string value { get; set; }

        /// <summary>
        /// Two fields count as equal when their names match, whatever their values.
        /// </summary>
        public override bool Equals(object obj)
        {
            return name.Equals(((F62Field)obj).name);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return "Field: " + name + " = " + value;
        }
    }
}
