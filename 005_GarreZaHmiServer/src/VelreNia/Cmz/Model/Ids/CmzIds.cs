using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Cmz.Model.Ids;

/// <summary>Identifies a CMZ; equal when the Guids are equal.</summary>
public sealed record CmzId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a CMZ collection; equal when the Guids are equal.</summary>
public sealed record CmzCollectionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
