namespace Calsavex.Compilers.PLCopen.Types.Common;

/// <summary>
/// Anything that can be called with arguments: functions, function blocks, programs, methods.
/// </summary>
public interface ICallable
{
    string Name { get; }

    IType ReturnType { get; }

    IEnumerable<IArgument> Arguments { get; }
}
