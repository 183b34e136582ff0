namespace GarreZa.Features.TargetSystem.ViewModel;

/// <summary>
/// The names of the view model properties of the target system licence views that raise a change;
/// each equals the property's name, so bindings to the property are told.
/// </summary>
internal static class WellKnownPropertyChanged
{
    public const string ConnectionState = nameof(ConnectionState);
    public const string ConnectionStateColor = nameof(ConnectionStateColor);
    public const string ContactDetails = nameof(ContactDetails);
    public const string CurrentLicenseKey = nameof(CurrentLicenseKey);
    public const string DeviceId = nameof(DeviceId);
    public const string IsButtonUpdateVisible = nameof(IsButtonUpdateVisible);
    public const string LicenseState = nameof(LicenseState);
    public const string LicenseStateColor = nameof(LicenseStateColor);
    public const string NumberOfAllZones = nameof(NumberOfAllZones);
    public const string NumberOfCmzs = nameof(NumberOfCmzs);
    public const string NumberOfLicensedTags = nameof(NumberOfLicensedTags);
    public const string NumberOfMinimumTags = nameof(NumberOfMinimumTags);
    public const string NumberOfParameters = nameof(NumberOfParameters);
    public const string NumberOfSteps = nameof(NumberOfSteps);
    public const string NumberOfStepsAndUserZones = nameof(NumberOfStepsAndUserZones);
    public const string NumberOfSystemZones = nameof(NumberOfSystemZones);
    public const string NumberOfTags = nameof(NumberOfTags);
    public const string NumberOfUserZones = nameof(NumberOfUserZones);
    public const string RequestId = nameof(RequestId);
}
