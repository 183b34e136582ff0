/*
 * Function kinds, with None at 0 and the others in thousand bands.
 */
namespace Bridelor.Project.Model.Types;

public enum FunctionType
{
    None = 0,
    Standard = 1_000,
    FunctionLite = 2_000,
}
