/*
 * Lists the HMI output targets; Blazor is the only one.
 */
namespace GarreZa.Hmi.Model;

public enum HmiTargetType
{
    Blazor = 1000
}
