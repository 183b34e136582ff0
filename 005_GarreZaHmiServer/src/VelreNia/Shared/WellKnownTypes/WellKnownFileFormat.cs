/*
 * File formats whose Description attributes hold MIME types, for example Csv carries text/csv.
 * Values run from Text 0 to Zip 4.
 */
using System.ComponentModel;

namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownFileFormat
{
    [Description("text/plain")]
    Text,
    [Description("application/json")]
    Json,
    [Description("text/csv")]
    Csv,
    [Description("application/pdf")]
    Pdf,
    [Description("application/zip")]
    Zip
}
