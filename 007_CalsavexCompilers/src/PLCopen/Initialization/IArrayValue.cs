using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.PLCopen.Initialization;

/// <summary>
/// An array initialisation such as [1, 2, 3(0)].
/// </summary>
public interface IArrayValue : IInitialization<IArray>
{
}
