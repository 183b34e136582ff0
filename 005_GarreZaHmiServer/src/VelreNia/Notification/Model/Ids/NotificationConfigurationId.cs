using System.Globalization;
using Calsavex.Shared.Id;

namespace GarreZa.Hmi.Server.VelreNia.Notification.Model.Ids;

/// <summary>Identifies a notification configuration; equal when the Guids are equal.</summary>
public sealed record NotificationConfigurationId(Guid Guid) : IGuidBasedId
{
    public override string ToString() => Guid.ToString("B", CultureInfo.InvariantCulture).ToUpperInvariant();
}
