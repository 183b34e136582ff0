/*
 * HMI control kinds with explicit values, from None 0 to TextBox 4000.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;

public enum HmiElementType
{
    None = 0,
    ButtonToggle = 1000,
    ButtonTouch = 2000,
    Switch = 3000,
    TextBox = 4000,
}
