/*
 * Immutable pairing of a value info with a value, created only through the static Create because
 * the constructor is private; ProcessValue.Create exposes it publicly.
 */
using Calsavex.Connectivity.Plc;

namespace Calsavex.Connectivity.Common.Internal
{
    internal class InternalProcessValue : IProcessValue {
        public IProcessValueInfo ValueInfo { get; }
        public object Value { get; }

        private InternalProcessValue(IProcessValueInfo valueInfo, object value) {
            this.ValueInfo = valueInfo;
            this.Value = value;
        }

        public static InternalProcessValue Create(IProcessValueInfo valueInfo, object value) {
            return new InternalProcessValue(valueInfo, value);
        }
    }
}
