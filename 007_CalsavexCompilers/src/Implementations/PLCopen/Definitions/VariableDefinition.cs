using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.Implementations.PLCopen.Definitions;

/// <summary>
/// A declared variable. Its initial value is either parsed already or kept as text until the
/// parser has the types to parse it against.
/// </summary>
internal class VariableDefinition : IVariableDefinition
{
    private IInitialization? _initialValue;

    public VariableDefinition(string name, IType type)
        : this(name, type, (IInitialization?)null, false)
    {
    }

    public VariableDefinition(string name, IType type, IInitialization? initialValue, bool isConstant, string? ioAddress = null)
    {
        Name = name;
        Type = type;
        InitialValue = initialValue;
        IsConstant = isConstant;
        IOAddress = ioAddress;
    }

    public VariableDefinition(string name, IType type, string? initialValueAsPlainText, bool isConstant, string? ioAddress)
    {
        Name = name;
        Type = type;
        InitialValueAsPlainText = initialValueAsPlainText;
        IsConstant = isConstant;
        IOAddress = ioAddress;
    }

    public string Name { get; }

    public IType Type { get; }

    /// <summary>
    /// Setting a value also sets the plain text to the value's text.
    /// </summary>
    public IInitialization? InitialValue
    {
        get => _initialValue;
        set
        {
            _initialValue = value;
            InitialValueAsPlainText = value?.AsPlainText;
        }
    }

    public string? InitialValueAsPlainText { get; private set; }

    public bool IsConstant { get; }

    public string? IOAddress { get; }

    public bool IsValid => InitialValue is not null || string.IsNullOrEmpty(InitialValueAsPlainText);

    public override string ToString() => $"{Name} : {Type}";
}
