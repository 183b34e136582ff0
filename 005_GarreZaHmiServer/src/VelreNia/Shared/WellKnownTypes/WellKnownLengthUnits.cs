/*
 * Length units whose Description attributes hold CSS unit text, for example Rem carries rem and
 * Auto carries auto.
 */
using System.ComponentModel;

namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownLengthUnits
{
    [Description("px")]
    Pixel,
    [Description("%")]
    Percentage,
    [Description("rem")]
    Rem,
    [Description("auto")]
    Auto,
}
