/*
 * Mutable data holder implementing IProcessValueInfo; its internal setters let this assembly, such
 * as ProcessValueBuilder.ToInfo, fill it while outside code sees read-only properties.
 */
using Calsavex.Connectivity.Plc;
using System;

namespace Calsavex.Connectivity.Common.Internal;

/// <summary>
///     Used like a dto.
/// </summary>
internal class InternalProcessValueInfo : IProcessValueInfo {
    public ProcessValueId Id { get; internal set; }
    public string Name { get; internal set; }
    public string Display { get; internal set; }
    public Type DataType { get; internal set; }
    public object? InitValue { get; internal set; }
    public IValueConnectionAddress Address { get; internal set; }
}
