/*
 * Immutable pairing of a process value's info with its possibly null value.
 */
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc.Opc
{
    internal class OpcProcessValue : IProcessValue
    {
        public IProcessValueInfo ValueInfo { get; init; }
        public object? Value { get; internal init; }
    }
}
