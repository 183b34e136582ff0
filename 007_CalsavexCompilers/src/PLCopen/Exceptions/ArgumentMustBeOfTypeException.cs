/*
 * Argument error whose message names an argument and the type it was required to have.
 */
using System;
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions
{
    [Serializable]
    public class ArgumentMustBeOfTypeException : ArgumentException
    {
        /// <summary>
        /// Internal, so it is thrown only from inside this assembly.
        /// </summary>
        internal ArgumentMustBeOfTypeException(string argName, string type) : base($"argument '{argName}' must be of type '{type}'")
        { }

        protected ArgumentMustBeOfTypeException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
