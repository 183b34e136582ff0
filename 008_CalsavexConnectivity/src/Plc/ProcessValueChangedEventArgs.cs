/*
 * Carries a process value's id and its new, possibly null value, both fixed at construction.
 */
using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc
{
    public class ProcessValueChangedEventArgs
    {
        public ProcessValueId Id { get; }

        public object? Value { get; }

        public ProcessValueChangedEventArgs(ProcessValueId id, object? value)
        {
            Id = id;
            Value = value;
        }
    }
}
