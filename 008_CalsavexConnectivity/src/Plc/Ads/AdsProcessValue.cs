using Calsavex.Connectivity.Common;

namespace Calsavex.Connectivity.Plc.Ads
{
    /// <summary>
    /// The ADS plc value.
    /// </summary>
    internal class AdsProcessValue : IProcessValue
    {
        /// <inheritdoc/>
        public IProcessValueInfo ValueInfo { get; init; } 

        /// <inheritdoc/>
        public object Value { get; internal init; }
    }
}
