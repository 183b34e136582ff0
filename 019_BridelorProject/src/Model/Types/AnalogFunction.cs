/*
 * Comparison kinds for analog values, with None at 0 and the others in steps of 100.
 */
namespace Bridelor.Project.Model.Types;

public enum AnalogFunction
{
    None = 0,
    Equals = 100,
    GreaterThan = 200,
    LessThan = 300,
    GreaterEquals = 400,
    LessEquals = 500,
    Window = 600,
}
