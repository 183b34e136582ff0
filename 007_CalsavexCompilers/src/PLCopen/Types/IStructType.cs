using Calsavex.Compilers.PLCopen.Pous.Common;

namespace Calsavex.Compilers.PLCopen.Types;

public interface IStructType : IAccessable
{
    IStructType? Super { get; }

    /// <summary>
    /// The members declared by this struct itself.
    /// </summary>
    IEnumerable<IStructMember> DefinedStructMembers { get; }

    /// <summary>
    /// The members of the base structs first, then the declared ones.
    /// </summary>
    IEnumerable<IStructMember> StructMembers { get; }

    bool HasMember(string name);

    IType GetMemberType(string name);

    /// <summary>
    /// Where the member starts in the struct's memory: the byte, and the bit within it for BIT
    /// members that share a byte.
    /// </summary>
    (int byteOffset, int bitOffset) MemberOffset(string name, AluArchitectureType osType, AlignmentStrategy strategy);
}
