namespace Calsavex.Compilers.PLCopen.Types;

/// <summary>
/// A type with a value range; T is the .NET type its values are held in.
/// </summary>
public interface INumericType<out T> : IType
{
    T LowerBound { get; }

    T UpperBound { get; }
}
