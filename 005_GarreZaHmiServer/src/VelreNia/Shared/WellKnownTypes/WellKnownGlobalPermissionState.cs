/*
 * Permission state with explicit values, NotPermitted 0 and Permitted 1.
 */
namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

public enum WellKnownGlobalPermissionState
{
    NotPermitted = 0,
    Permitted = 1
}
