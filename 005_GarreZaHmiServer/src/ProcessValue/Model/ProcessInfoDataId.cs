using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.ProcessValue.Model;

/// <summary>Identifies a process info data collection; equal when the Guids are equal.</summary>
public sealed record ProcessInfoDataId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
