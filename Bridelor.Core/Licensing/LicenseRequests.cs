/*
 * Plain property bags with no logic, filled and serialized as the message bodies.
 */
namespace Bridelor.Core
{
    // Messages the studio exchanges with the licence and contact services (JSON bodies).

    public class TrailLicenseKeyRequest
    {
        public string EmailAddress { get; set; }
        public string GarreZaVersion { get; set; }
    }

    public class TrailLicenseKeyResponse
    {
        public string Error { get; set; }
        public string LicenseKey { get; set; }
    }

    public class LicenseKeyGenerateRequest
    {
        /// <summary>
        /// One request can carry several activation codes.
        /// </summary>
        public List<string> ActivationCodes { get; set; }
        public string RequestID { get; set; }
        public string GarreZaVersion { get; set; }
    }

    public class LicenseKeyGenerateResponse
    {
        public string Error { get; set; }
        public string SystemID { get; set; }
        public string LicenseKey { get; set; }
        /// <summary>
        /// Two tag counts come back, BridelorTagsLicensed and BridelorTagsLicensedOld.
        /// </summary>
        public int BridelorTagsLicensed { get; set; }
        public int BridelorTagsLicensedOld { get; set; }
    }

    public class HubspotAddNoteToContactRequest
    {
        public string EmailAddress { get; set; }
        public string GarreZaVersion { get; set; }
        public string Note { get; set; }
    }

    public class HubspotAddNoteToContactResponse
    {
        public string Error { get; set; }
    }
}
