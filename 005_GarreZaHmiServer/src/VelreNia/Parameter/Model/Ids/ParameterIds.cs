using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Parameter.Model.Ids;

/// <summary>Identifies a parameter; equal when the Guids are equal.</summary>
public sealed record ParameterId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a parameter collection; equal when the Guids are equal.</summary>
public sealed record ParameterCollectionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
