/*
 * Report intervals, with None at 0, Day at 1_000 and Hour at 2_000.
 */
namespace Bridelor.Project.Model.Types;

public enum HistoryReportInterval
{
    None = 0,
    Day = 1_000,
    Hour = 2_000,
}
