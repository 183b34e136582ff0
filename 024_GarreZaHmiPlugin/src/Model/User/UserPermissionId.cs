using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Plugin.Model.User;

/// <summary>
/// Identifies a permission; equal only when the wrapped Guids are equal.
/// </summary>
public readonly record struct UserPermissionId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
