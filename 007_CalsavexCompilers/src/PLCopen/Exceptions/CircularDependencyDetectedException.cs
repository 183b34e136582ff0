/*
 * Argument error reporting a circular dependency, with the message naming where it was found.
 */
using System;
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions
{
    [Serializable]
    public class CircularDependencyDetectedException : ArgumentException
    {
        /// <summary>
        /// The inWhere text is placed at the end of the message.
        /// </summary>
        internal CircularDependencyDetectedException(string inWhere) : base($"circular dependency detected in {inWhere}")
        { }

        protected CircularDependencyDetectedException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
