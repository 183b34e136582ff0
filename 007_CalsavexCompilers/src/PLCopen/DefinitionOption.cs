namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// The qualifier of a variable section (CONSTANT, RETAIN).
/// </summary>
public enum DefinitionOption
{
    None,
    Constant,
    Retain
}
