/*
 * Snapshot of process values keyed by id, set once through init-only properties.
 */
using System.Collections.Immutable;
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Service;

public class ValueInfo
{
    public DateTimeOffset LastUpdate { get; init; }
    public ImmutableDictionary<ProcessValueId, IProcessValue> ProcessValues { get; init; }
}
