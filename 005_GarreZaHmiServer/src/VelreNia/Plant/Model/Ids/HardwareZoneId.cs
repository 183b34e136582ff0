using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Plant.Model.Ids;

/// <summary>Identifies a hardware zone; equal when the Guids are equal.</summary>
public sealed record HardwareZoneId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
