/*
 * Nested enums name the settings of a function connection: its direction, the zone side, the
 * analog comparison, and the input interface and modes.
 */
namespace Bridelor.Project.Model.Types;

public class FunctionConnectionTypes
{
    public enum DriverConnectionAnalogFunction
    {
        /// <summary>
        /// None is member 0 in each enum here, so an unset field of any of these types reads as
        /// None.
        /// </summary>
        None,
        Equals,
        GreaterThan,
        LessThan,
        GreaterEquals,
        LessEquals
    }

    public enum DriverConnectionInputInterface
    {
        None,
        StGlobalInterface,
        StHmiGlobalInterface,
        StHardwareZoneInterface,
        StHmiHardwareZone,
        StSequenceInterface,
        StHmiSequence
    }

    public enum DriverConnectionInputMode
    {
        None,
        Digital,
        AnalogValue,
        AnalogParameter
    }

    public enum DriverConnectionOutputMode
    {
        /// <summary>
        /// Members match DriverConnectionInputMode by number up to AnalogParameter (3);
        /// ParameterList (4) exists only on the output side.
        /// </summary>
        None,
        Digital,
        AnalogValue,
        AnalogParameter,
        ParameterList
    }

    public enum FunctionConnectionType
    {
        None,
        Output,
        Input
    }

    public enum FunctionConnectionZoneType
    {
        None,
        In,
        Out,
        InOut
    }

    public enum FunctionHardwareDirection
    {
        None,
        In,
        Out
    }
}
