/*
 * General exception for an invalid definition; the caller supplies the whole message, so its
 * wording depends on where it is thrown.
 */
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class InvalidDefinitionException : Exception
{
    protected InvalidDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal InvalidDefinitionException(string msg) : base(msg)
    {
    }
}
