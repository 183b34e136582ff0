/*
 * Plain settable data holder for a license: user id, product level as both enum and text, validity
 * fields and extra key-value information.
 */
using Bridelor.Core;

namespace GarreZa.Licensing;

public class CtrlxLicenseData
{
    public string UserId { get; set; }
    public BridelorCreatorProductKeyLevel BridelorProductLevel { get; set; }
    public string ProductLevel { get; set; }
    public string VersionValidTo { get; set; }
    public bool Permanent { get; set; }
    public DateTimeOffset StartDate { get; set; }
    public DateTimeOffset ExpirationDate { get; set; }
    public Dictionary<string, string> AdditionalInformation { get; set; }
}
