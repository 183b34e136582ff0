using System;
using GarreZa.Features.ApplicationSettings.Model.Storage;

namespace GarreZa.Features.ApplicationSettings.Model;

/// <summary>
/// The id under which the studio keeps its one set of application settings.
/// </summary>
internal static class ApplicationSettingsDefaults
{
    public static readonly ApplicationSettingsId DefaultApplicationSettings = new(Guid.Parse("6f1c2a3e-8d4b-4e7a-9c51-2b7d0e9f4a13"));
}
