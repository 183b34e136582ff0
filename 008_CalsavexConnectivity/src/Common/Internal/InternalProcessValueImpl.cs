using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Calsavex.Connectivity.Common.Internal
{
    /// <summary>
    /// Immutable pair of metadata and value, created only through Create.
    /// </summary>
    [CompilerGenerated, ExcludeFromCodeCoverage]
    internal class InternalProcessValueImpl : IProcessValue
    {
        /// <summary>
        /// Metadata about the process value.
        /// </summary>
        public IProcessValueInfo ValueInfo { get; }

        /// <summary>
        /// The usable, current value.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="valueInfo"></param>
        /// <param name="value"></param>
        private InternalProcessValueImpl(IProcessValueInfo valueInfo, object value)
        {
            // Neither argument is null-checked, so a null info or value is stored as given.
            ValueInfo = valueInfo;
            Value = value;
        }

        /// <summary>
        /// Creates a new process value.
        /// </summary>
        /// <param name="valueInfo"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static InternalProcessValueImpl Create(IProcessValueInfo valueInfo, object value) =>
            new(valueInfo, value);
    }
}
