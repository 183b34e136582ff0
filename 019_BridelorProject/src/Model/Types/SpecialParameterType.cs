/*
 * Special parameter kinds; Function (1_000) is the only one besides None.
 */
namespace Bridelor.Project.Model.Types;

public enum SpecialParameterType
{
    None = 0,
    Function = 1_000
}
