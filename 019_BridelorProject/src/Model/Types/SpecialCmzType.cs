/*
 * Special CMZ kinds; Function (1_000) is the only one besides None.
 */
namespace Bridelor.Project.Model.Types;

public enum SpecialCmzType
{
    None = 0,
    Function = 1_000
}
