namespace Bridelor.Project.Model.Types;

/// <summary>
/// BridelorDefault is the only report kind besides None.
/// </summary>
public enum HistoryReportType
{
    None = 0,
    BridelorDefault = 1_000,
}
