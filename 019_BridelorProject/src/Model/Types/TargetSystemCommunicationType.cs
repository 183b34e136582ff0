/*
 * No explicit values are set, so ADS is 0, OpcUa 1 and Simulated 2, and reordering the members
 * changes them.
 */
namespace Bridelor.Project.Model.Types;

public enum TargetSystemCommunicationType
{
    ADS,
    OpcUa,
    Simulated
}
