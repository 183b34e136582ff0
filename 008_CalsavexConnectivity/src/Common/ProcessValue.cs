/*
 * Public entry point that creates process values by delegating to InternalProcessValue.
 */
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Common.Internal;

namespace Calsavex.Connectivity.Common {
    public static class ProcessValue {
        public static IProcessValue Create(IProcessValueInfo valueInfo, object value) {
            return InternalProcessValue.Create(valueInfo, value);
        }
    }
}
