/*
 * Sub-status steps spaced by 1000: Start 1000, Working 2000, Finished 3000, Aborted 4000.
 */
namespace GarreZa.Shell.View.Status;

internal enum SubStatus
{
    None = 0,
    Start = 1000,
    Working = Start + 1000,
    Finished = Working + 1000,
    Aborted = Finished + 1000
}
