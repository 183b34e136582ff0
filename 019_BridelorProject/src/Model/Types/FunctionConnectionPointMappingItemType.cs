/*
 * What a connection point is mapped to, in steps of 10 from None.
 */
namespace Bridelor.Project.Model.Types;

public enum FunctionConnectionPointMappingItemType
{
    None = 0,
    Parameter = 10,
    Cmz = 20,
    SignalIn = 30,
    SignalOut = 40,
    SignalInOut = 50
}
