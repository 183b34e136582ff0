using Microsoft.AspNetCore.Components.Web;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Ids;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Component.CustomArgs;

/// <summary>A press or release of a panel button, with the component that raised it.</summary>
public record ButtonEventArgs(MouseEventArgs MouseEventArgs, ComponentId ComponentId, EventType Type, HmiElementType ButtonType);

/// <summary>A text typed into a panel text box.</summary>
public record TextBoxEventArgs(ComponentId ComponentId, string Text);
