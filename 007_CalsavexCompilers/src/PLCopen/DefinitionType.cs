namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// The kind of a variable section.
/// </summary>
public enum DefinitionType
{
    Input,
    Output,
    InOut,
    External,
    Local
}
