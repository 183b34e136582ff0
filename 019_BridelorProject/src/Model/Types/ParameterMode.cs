namespace Bridelor.Project.Model.Types;

/// <summary>
/// Shares numbers with AnalogFunction for the common modes; NotEquals at 700 exists only here.
/// </summary>
public enum ParameterMode
{
    None = 0,
    Equals = 100,
    GreaterThan = 200,
    LessThan = 300,
    GreaterEquals = 400,
    LessEquals = 500,
    Window = 600,
    NotEquals = 700,
    /// <summary>The value is an expression; only BOOL CMZ may use it.</summary>
    Expression = 800,
}
