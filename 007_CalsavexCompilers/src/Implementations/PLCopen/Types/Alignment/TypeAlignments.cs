/*
 * Computes memory layout for aggregates: where a named member starts (byte and bit), and how many
 * bytes a sequence of member types takes once padded. Both walks use one scheme. Members are
 * placed in order; one that does not fit in the space left before the next alignment boundary is
 * pushed past that space, and runs of members whose resolved type equals Bit are packed eight to a
 * byte. MemberOffset uses the aggregate's pack size as the boundary. PackedSizeOf picks the
 * boundary from the largest member pack size, capped by the pack mode, and pads the total to a
 * multiple of it.
 */
using System.Collections.Generic;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Types;
using static Calsavex.Compilers.PLCopen.PLCopenTypeSystem;

using System.Linq;

namespace Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;

internal static class TypeAlignments
{
    /// <summary>
    /// Gets the byte and bit offset for a given <see cref="IAccessable"/> and a member name 
    /// </summary>
    /// <param name="accessable">The accessable</param>
    /// <param name="memberName">The name of the member</param>
    /// <param name="osType">Alu architecture type</param>
    /// <param name="strategy">Alignment strategy</param>
    /// <returns>A tuple containing the byte and bit offset</returns>
    /// <exception cref="MemberNotFoundException">When the member does not exist</exception>
    internal static (int ByteOffset, int BitOffset) MemberOffset(IAccessable accessable, string memberName,
        AluArchitectureType osType, AlignmentStrategy strategy)
    {
        var byteOffset = 0;
        var bitOffset = 0;
        // Serves as the modulus below, so it must be positive; zero would make the remainder
        // operation throw.
        var maxAlignment = accessable.PackSize(osType, strategy);
        // lastType is never reassigned, so only members resolving to Bit take the bit-packing
        // branch.
        IType lastType = Bit;

        var members = accessable.Members.ToArray();

        for (var i = 0; i < members.Length;)
        {
            // Bytes left before the next boundary. With boundary 4: at offset 6 it is (4 - 2) % 4
            // = 2; at offset 8 it is (4 - 0) % 4 = 0.
            var allowedTypeSpace = (maxAlignment - byteOffset % maxAlignment) %
                maxAlignment;

            var resolvedMemberType = members[i].Type.Resolved();

            var currentStrideWidth = resolvedMemberType.ByteSize(osType, strategy);
            if (lastType.Equals(resolvedMemberType)) // stack bits
            {
                // Walks the whole run of consecutive Bit members, checking each name before moving
                // one bit on.
                while (true)
                {
                    if (members[i].Name.Equals(memberName, StringComparison.OrdinalIgnoreCase))
                        return (byteOffset, bitOffset);

                    if (++bitOffset == 8)
                    {
                        bitOffset = 0;
                        byteOffset++;
                    }

                    // Resolves the next member's type only when one exists; the check below then
                    // ends the run.
                    if (++i < members.Length)
                        resolvedMemberType = members[i].Type.Resolved();

                    if (i >= members.Length || !lastType.Equals(resolvedMemberType))
                        break;
                }

                // A run that reaches the end without a match leaves the loop, leading to
                // MemberNotFoundException.
                if (i >= members.Length)
                    break;

                // A partly used byte is closed, so the member after the run starts on a fresh
                // byte.
                if (bitOffset != 0)
                {
                    bitOffset = 0;
                    byteOffset++;
                }
            }
            else
            {
                if (members[i].Name.Equals(memberName, StringComparison.OrdinalIgnoreCase))
                    return (byteOffset, bitOffset);

                // A member fits if its whole size fits in the space left, or if it is a single
                // array whose element pack size fits. Otherwise the rest of the space is skipped
                // first. With boundary 4 at offset 1, a 4-byte member does not fit in 3 bytes, so
                // the offset becomes 1 + 3 + 4 = 8.
                if (currentStrideWidth <= allowedTypeSpace ||
                    (IsSingleArray(resolvedMemberType) &&
                     resolvedMemberType.PackSize(osType, strategy) <= allowedTypeSpace))
                {
                    byteOffset += currentStrideWidth;
                }
                else
                {
                    // padding
                    byteOffset += allowedTypeSpace + currentStrideWidth;
                }

                i++;
            }
        }

        throw new MemberNotFoundException(memberName, accessable);
    }

    /// <summary>
    /// Determines the size in a struct or array with a certain member types and a struct alignment
    /// </summary>
    /// <param name="types">The types</param>
    /// <param name="osType">Alu architecture type</param>
    /// <param name="strategy">Alignment strategy</param>
    /// <returns>The total size in bytes</returns>
    internal static int PackedSizeOf(IEnumerable<IType> types, AluArchitectureType osType, AlignmentStrategy strategy) =>
        PackedSizeOf(types, osType, strategy, (PackMode)strategy);
    
    internal static int PackedSizeOf(IEnumerable<IType> types, AluArchitectureType osType, AlignmentStrategy strategy, PackMode packMode)
    {
        // A pack mode of zero (the default) falls back to the value cast from the strategy.
        packMode = (PackMode)((int)packMode != default ? (int)packMode : (int)strategy);
        
        var enumerable = types as IType[] ?? types.ToArray();
        // No types take no space; a single type takes its own ByteSize, with no end padding.
        if (enumerable.Length == 0)
            return 0;
        
        if (enumerable.Length == 1)
            return enumerable[0].ByteSize(osType, strategy);

        // The boundary is the largest member pack size, converted by PackModeCreate.FromSize and
        // lowered to packMode when that is smaller.
        var maxAlignment = PackModeCreate.FromSize(types.Max(t => t.PackSize(osType, strategy)), strategy);
        if (packMode < maxAlignment)
            maxAlignment = packMode;

        return PackedSizeOf(enumerable, osType, strategy, maxAlignment);
    }

    /// <summary>
    /// Uses (int)packMode as the byte boundary. For a 1-byte type then a 4-byte type with boundary
    /// 4: the first finds space 0 and gives size 1; the second finds space 3, too small, and gives
    /// 1 + 3 + 4 = 8, already a multiple of 4.
    /// </summary>
    private static int PackedSizeOf(IReadOnlyList<IType> types, AluArchitectureType osType, AlignmentStrategy strategy,
        PackMode packMode)
    {
        var byteSize = 0;

        var maxAlignment = (int)packMode;
        IType lastType = Bit;

        for (var i = 0; i < types.Count;)
        {
            var allowedTypeSpace = (maxAlignment - byteSize % maxAlignment) % maxAlignment;

            var type = types[i].Resolved();

            var currentStrideWidth = type.ByteSize(osType, strategy);
            if (lastType.Equals(type)) // stack bits
            {
                // The bit counter starts fresh for each run. Eight bits add one byte; a ninth
                // leaves bitOffset 1, and the check after the loop rounds it up to a second byte.
                var bitOffset = 0;
                while (true)
                {
                    if (++bitOffset == 8)
                    {
                        bitOffset = 0;
                        byteSize++;
                    }

                    if (++i < types.Count)
                        type = types[i].Resolved();

                    if (i >= types.Count || !lastType.Equals(type))
                        break;
                }

                if (bitOffset != 0)
                    byteSize++;
                
                if(i >= types.Count)
                    break;
            }
            else
            {
                // Same fit rule as in MemberOffset: whole size, or a single array's pack size,
                // against the space left.
                if (currentStrideWidth <= allowedTypeSpace ||
                    (IsSingleArray(type) && type.PackSize(osType, strategy) <= allowedTypeSpace))
                {
                    byteSize += currentStrideWidth;
                }
                else
                {
                    // padding
                    byteSize += allowedTypeSpace + currentStrideWidth;
                }

                i++;
            }
        }

        // padding at the end
        if (byteSize % maxAlignment != 0)
            byteSize += maxAlignment - byteSize % maxAlignment;

        return byteSize;
    }

    /// <summary>
    /// True for arrays, aliases resolving to arrays, and structs with at most one member whose type
    /// is itself a single array. IAnyType is tested first, so it always gives false. Null, and
    /// therefore an empty struct through FirstOrDefault, also gives false.
    /// </summary>
    private static bool IsSingleArray(IType? type)
    {
        if (type is IAnyType)
            return false;
        if (type is IArrayType)
            return true;
        if (type is IAliasType aliasType)
            return IsSingleArray(aliasType.TargetType);
        
        return type is IStructType structType && structType.StructMembers.HasCountLessThan(2) && 
            IsSingleArray(structType.StructMembers.FirstOrDefault()?.Type);
    }
}
