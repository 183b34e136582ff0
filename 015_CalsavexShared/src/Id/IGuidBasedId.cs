/*
 * Identifier contract for anything identified by a single GUID.
 */
using System;

namespace Calsavex.Shared.Id;

public interface IGuidBasedId
{
    Guid Guid { get; }
}
