namespace GarreZa.Controls.ErrorList.Model;

/// <summary>
/// Indicates the severity of a single ErrorList entry
/// </summary>
public enum ErrorListSeverity
{
    /// <summary>
    /// Values rise with severity, so entries can be compared or sorted numerically.
    /// </summary>
    Info = 1000,
    Warning = 2000,
    Error = 3000
}
