/*
 * Pairs a version string with an optional 64-bit id.
 */
using System;

namespace Carousel.Models
{
    public class VersionControlModel
    {
        public string Version { get; set; }
        public Int64? Id { get; set; }
    }
}
