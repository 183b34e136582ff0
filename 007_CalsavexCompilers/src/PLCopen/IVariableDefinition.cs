namespace Calsavex.Compilers.PLCopen;

/// <summary>
/// A declared variable. The initial value is either parsed or still held as plain text.
/// </summary>
public interface IVariableDefinition
{
    string Name { get; }

    Types.IType Type { get; }

    IInitialization? InitialValue { get; }

    string? InitialValueAsPlainText { get; }

    bool IsConstant { get; }

    string? IOAddress { get; }

    /// <summary>
    /// False while initial value text waits to be parsed.
    /// </summary>
    bool IsValid { get; }
}
