/*
 * Project kinds, either a standard project or a function library, with None at 0.
 */
namespace Bridelor.Project.Model.Types;

public enum ProjectType
{
    None = 0,
    BridelorStandard = 1_000,
    FunctionLibrary = 2_000,
}
