namespace Calsavex.Compilers.PLCopen.Pous.OOP;

/// <summary>
/// A member reached with the '.' operator: a variable, a method or a property.
/// </summary>
public interface IMember
{
    string Name { get; }

    Types.IType Type { get; }

    Accessability Accessability { get; }

    bool IsReadOnly { get; }
}
