using Bridelor.Project.Model.Types;
using Bridelor.Project.Model;

namespace GarreZa.Features.Zones.Common.Model
{
    /// <summary>
    /// Class to store information about signals (name, type, mode).
    /// </summary>
    class SignalInformation
    {
        public string Name { get; }

        /// <summary>
        /// Decides which of IsDigital and IsAnalog reports true. A mode that is neither digital nor
        /// an analog kind makes both checks false.
        /// </summary>
        public ZoneSignalMode Mode { get; }

        /// <summary>
        /// Check if signal has a digital type.
        /// </summary>
        /// <param name="info">Signal information</param>
        /// <returns><c>true</c> if signal is digital or <c>false</c> otherwise.</returns>
        public static bool IsDigital(SignalInformation info)
        {
            // A null info throws a NullReferenceException here rather than returning false.
            return info.Mode == ZoneSignalMode.Digital;
        }

        /// <summary>
        /// Check if signal has an analog type.
        /// </summary>
        /// <param name="info">Signal information</param>
        /// <returns><c>true</c> if signal is analog or <c>false</c> otherwise.</returns>
        public static bool IsAnalog(SignalInformation info)
        {
            // Both the value and the parameter analog mode count as analog, so callers need not
            // tell them apart.
            return info.Mode == ZoneSignalMode.AnalogValue || info.Mode == ZoneSignalMode.AnalogParameter;
        }
    }
}
