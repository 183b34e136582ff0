/*
 * Zone signal kinds in steps of 100, with None at 0.
 */
namespace Bridelor.Project.Model.Types;

public enum ZoneSignalMode
{
    None = 0,
    Digital = 100,
    AnalogValue = 200,
    AnalogParameter = 300,
    ParameterList = 400,
    Parameter = 500,
}
