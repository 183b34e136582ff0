namespace Calsavex.Compilers.PLCopen.Pous;

/// <summary>
/// The access keyword of a function block; None when it has none.
/// </summary>
public enum FunctionBlockVisibility
{
    None,
    Public,
    Private,
    Internal
}
