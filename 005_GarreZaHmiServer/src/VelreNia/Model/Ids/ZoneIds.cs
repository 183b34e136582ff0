using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Model.Ids;

/// <summary>Identifies a zone; equal when the Guids are equal.</summary>
public sealed record ZoneId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a zone collection; equal when the Guids are equal.</summary>
public sealed record ZoneCollectionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
