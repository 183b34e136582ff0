using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component;

/// <summary>Which component raised an event, and what kind of event and element it was.</summary>
public record ComponentEventInfo
{
    public ComponentId ComponentId { get; init; } = null!;
    public EventType Type { get; init; }
    public HmiElementType ButtonType { get; init; }
}

/// <summary>One value a component event writes, and how the component handles it.</summary>
public record ProcessValueHandleInfo(IProcessValueInfo ProcessValueInfo, ProcessValueHandle ProcessValueHandle, object Value);

/// <summary>The values one component event carries to the controller.</summary>
public record ComponentProcessInfo(IReadOnlyList<ProcessValueHandleInfo> ProcessValueHandleInfos);

/// <summary>A component event with the process values it writes.</summary>
public class ComponentEventArgs : EventArgs
{
    public ComponentEventInfo EventInfo { get; init; } = null!;
    public ComponentProcessInfo ProcessInfo { get; init; } = null!;
}
