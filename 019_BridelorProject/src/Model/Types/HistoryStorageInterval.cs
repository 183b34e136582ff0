/*
 * Storage intervals; None at 0 is the default, followed by Year and Month.
 */
namespace Bridelor.Project.Model.Types;

public enum HistoryStorageInterval
{
    None = 0,
    Year = 1_000,
    Month = 2_000,
}
