/*
 * Argument error with a fixed message reporting detected data recursion.
 */
using System;
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions
{
    [Serializable]
    public class DataRecursionException : ArgumentException
    {
        internal DataRecursionException() : base("data recursion detected")
        { }

        /// <summary>
        /// Used when the exception is restored from serialized data.
        /// </summary>
        protected DataRecursionException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
