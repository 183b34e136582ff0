using System.Windows;

namespace Bridelor.Core;

/// <summary>
/// Whether the driver-connected image of a zone shows: the model keeps the drivers' links, the
/// visibility is a WPF value.
/// </summary>
internal static class BridelorCreatorZoneDriverImage
{
    extension(BridelorCreatorZoneBase zone)
    {
        /// <summary>
        /// Visible when a driver of the zone's sequence is linked to the zone: an input driven by it,
        /// or an output feeding it (inverted or not).
        /// </summary>
        public Visibility IsDriverConnectedImageVisibility =>
            zone.ParentSequence?.Drivers.Any(driver =>
                driver.Inputs.Any(input => ReferenceEquals(input.ZoneOut, zone)) ||
                driver.Outputs.Any(output => ReferenceEquals(output.ZoneIn, zone) || ReferenceEquals(output.ZoneInInv, zone))) == true
                ? Visibility.Visible
                : Visibility.Collapsed;
    }
}
