/*
 * Back ends for storing history, either JSON files or SQLite, with None at 0.
 */
namespace Bridelor.Project.Model.Types;

public enum HistoryStorageType
{
    None = 0,
    FileJson = 1_000,
    SqLite = 2_000,
}
