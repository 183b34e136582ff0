/*
 * Component input events with explicit values, from None 0 to SwitchChange 4000.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

public enum EventType
{
    None = 0,
    MouseDown = 1000,
    MouseUp = 2000,
    TextFieldChange = 3000,
    SwitchChange = 4000,
}
