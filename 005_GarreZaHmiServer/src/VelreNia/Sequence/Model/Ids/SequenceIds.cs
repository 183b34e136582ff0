using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Sequence.Model.Ids;

/// <summary>Identifies a sequence; equal when the Guids are equal.</summary>
public sealed record SequenceId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a step; equal when the Guids are equal.</summary>
public sealed record StepId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a step collection; equal when the Guids are equal.</summary>
public sealed record StepCollectionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a step of a logic diagram; equal when the Guids are equal.</summary>
public sealed record LogicDiagramStepId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}

/// <summary>Identifies a connection of a logic diagram; equal when the Guids are equal.</summary>
public sealed record LogicDiagramConnectionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
