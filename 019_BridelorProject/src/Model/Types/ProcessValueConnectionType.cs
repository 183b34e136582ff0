/*
 * Process value connection kinds; Parameter (1_000) is the only one besides None.
 */
namespace Bridelor.Project.Model.Types;

public enum ProcessValueConnectionType
{
    None = 0,
    Parameter = 1_000
}
