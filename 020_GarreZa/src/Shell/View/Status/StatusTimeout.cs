/*
 * Timeouts as multiples of 1000; LongDelayOff equals MediumDelayOff (25000) and LongDelayOn equals
 * MediumDelayOn (55000), so each pair is indistinguishable at runtime.
 */
namespace GarreZa.Shell.View.Status;

internal enum StatusTimeout
{
    None = 0,
    NoDelay = 1 * 1000,
    ShortDelayOverlay = 10 * 1000,
    MediumDelayOverlay = 15 * 1000,
    LongDelayOverlay = 18 * 1000,

    ShortDelayOff = 20 * 1000,
    MediumDelayOff = 25 * 1000,
    LongDelayOff = 25 * 1000,

    ShortDelayOn = 50 * 1000,
    MediumDelayOn = 55 * 1000,
    LongDelayOn = 55 * 1000,
}
