/*
 * Holds the licence summary that Program serialises to JSON, then Base64 and stores in a file; the
 * dates are DateTimeOffset, so assigned local DateTime values carry the local offset.
 */
using Bridelor.Core;
using System;
using System.Collections.Generic;

namespace GarreZa.Licensing.Activators
{
    public class CtrlxLicenseData
    {
        // user id is the uuid of the license requestor
        public string UserId { get; set; }

        /// <summary>
        /// Written to the JSON as its number, e.g. 30 for Professional.
        /// </summary>
        public BridelorCreatorProductKeyLevel BridelorProductLevel { get; set; }

        public string ProductLevel { get; set; }

        public string VersionValidTo { get; set; }

        public bool Permanent { get; set; }

        public DateTimeOffset StartDate { get; set; }

        public DateTimeOffset ExpirationDate { get; set; }
        
        public Dictionary<string, string> AdditionalInformation { get; set; }
    }
}
