using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Initialization;

namespace Calsavex.Compilers.Implementations.PLCopen.Initialization;

/// <summary>
/// The value given to one struct member; the text is the value's own unless the original is known.
/// </summary>
internal class StructMemberValue : IStructMemberValue
{
    public StructMemberValue(string name, IExpression? expression, string? originalValue = null)
    {
        Name = name;
        Expression = expression!;
        AsPlainText = originalValue ?? expression?.Value?.ToString() ?? "";
    }

    public string Name { get; }

    public IExpression Expression { get; }

    public string AsPlainText { get; }

    public override bool Equals(object? obj)
        => obj is StructMemberValue other && other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase)
           && Equals(other.Expression, Expression);

    public override int GetHashCode() => HashCode.Combine(Name.ToLower(), Expression);

    public override string ToString() => $"{Name} := {AsPlainText}";
}
