/*
 * Kinds of item a validation issue can refer to, with Unknown at 0.
 */
namespace Bridelor.Project.Validation;

public enum ProjectValidationIssueItemType
{
    Unknown = 0,
    Cmz = 1000,
    Step = 5000,
    LogicDiagramStep = 5100,
    LogicDiagramConnection = 5200,
    Zone = 6_000,
    LibraryTemplate = 80_000,
}
