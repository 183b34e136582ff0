namespace GarreZa.ApplicationData.Storage;

/// <summary>
/// Adds mapping for <see cref="ApplicationDataEntity"/>
/// </summary>
internal static class ApplicationDataMapper
{
    /// <summary>
    /// Maps <see cref="ApplicationDataEntity"/> to <see cref="ApplicationDataDto"/>
    /// </summary>
    public static ApplicationDataDto Map(ApplicationDataEntity from) =>
        new ApplicationDataDto() {
               Id = from.Id,
               AppVersion = from.AppVersion,
               LastInformedAppVersion = from.LastInformedAppVersion
        };

    /// <summary>
    /// Maps <see cref="ApplicationDataDto"/> to <see cref="ApplicationDataEntity"/>
    /// </summary>
    public static ApplicationDataEntity Map(ApplicationDataDto from) =>
        new ApplicationDataEntity() {
               Id = from.Id,
               AppVersion = from.AppVersion,
               LastInformedAppVersion = from.LastInformedAppVersion
        };
}
