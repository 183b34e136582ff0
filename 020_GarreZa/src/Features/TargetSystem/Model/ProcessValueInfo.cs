/*
 * Settable IProcessValueInfo that pairs a value's id, name, display text, CLR type and optional
 * initial value with its connection address.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;

namespace GarreZa.Features.TargetSystem.Model;

class ProcessValueInfo : IProcessValueInfo {
    public ProcessValueId Id { get; set; }
    public string Name { get; set; }
    public string Display { get; set; }
    public Type DataType { get; set; }
    public object? InitValue { get; set; }
    public IValueConnectionAddress Address { get; set; }
}
