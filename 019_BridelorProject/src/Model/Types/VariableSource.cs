/*
 * Where a variable comes from; CrossSequenceReceiverSetter is the only source besides None.
 */
namespace Bridelor.Project.Model.Types;
public enum VariableSource
{
    None = 0,
    CrossSequenceReceiverSetter = 1_000,
}
