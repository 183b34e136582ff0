/*
 * Status levels whose values rise from None to Error, so they compare in that order.
 */
namespace GarreZa.Shell.View.Status;

internal enum Status
{
    None = 0,
    Ready = 10000,
    Warning = 30000,
    Error = 60000
}
