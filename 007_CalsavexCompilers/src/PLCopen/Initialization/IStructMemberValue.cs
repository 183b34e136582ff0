namespace Calsavex.Compilers.PLCopen.Initialization;

/// <summary>
/// The initial value of one struct member, as in (member := value).
/// </summary>
public interface IStructMemberValue : IInitialization
{
    string Name { get; }
}
