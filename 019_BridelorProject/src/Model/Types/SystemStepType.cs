/*
 * System step kinds; DissolvedRepeater (1_000) is the only one besides None.
 */
namespace Bridelor.Project.Model.Types;
public enum SystemStepType
{
    None = 0,
    DissolvedRepeater = 1_000
}
