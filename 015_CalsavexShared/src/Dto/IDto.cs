/*
 * A named data object whose identity is a GUID-based id.
 */
using Calsavex.Shared.Id;

namespace Calsavex.Shared.Dto;

public interface IDto
{
    IGuidBasedId Id { get; }

    string Name { get; }
}
