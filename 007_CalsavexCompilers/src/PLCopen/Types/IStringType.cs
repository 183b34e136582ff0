namespace Calsavex.Compilers.PLCopen.Types;

public interface IStringType : IArrayType
{
    /// <summary>
    /// The number of characters.
    /// </summary>
    int Size { get; }
}
