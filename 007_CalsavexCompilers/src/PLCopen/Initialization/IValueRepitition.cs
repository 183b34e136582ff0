namespace Calsavex.Compilers.PLCopen.Initialization;

/// <summary>
/// A repeated array element such as 3(0): Count copies of the same value.
/// </summary>
public interface IValueRepitition : IInitialization
{
    long Count { get; }

    IEnumerable<IExpression> Values { get; }
}
