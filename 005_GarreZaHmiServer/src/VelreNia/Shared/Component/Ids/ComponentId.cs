using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;

/// <summary>Identifies one rendered panel component; equal when the Guids are equal.</summary>
public sealed record ComponentId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
