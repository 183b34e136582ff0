namespace Calsavex.Compilers.PLCopen.Pous;

/// <summary>
/// The kind of a program organisation unit.
/// </summary>
public enum PouType
{
    Program,
    Function,
    FunctionBlock
}
