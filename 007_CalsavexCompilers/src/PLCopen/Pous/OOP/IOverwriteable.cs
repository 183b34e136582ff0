namespace Calsavex.Compilers.PLCopen.Pous.OOP;

/// <summary>
/// A method or property that a derived function block may override.
/// </summary>
public interface IOverwriteable
{
    string Name { get; }

    bool IsAbstract { get; }

    bool CanBeOverwrittenBy(IOverwriteable other);
}
