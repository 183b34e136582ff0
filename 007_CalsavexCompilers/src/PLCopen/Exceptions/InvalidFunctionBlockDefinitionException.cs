/*
 * Exception for a function block declared both final and abstract, a combination that the fixed
 * message says is not allowed.
 */
using System.Runtime.Serialization;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class InvalidFunctionBlockDefinitionException : Exception
{
    protected InvalidFunctionBlockDefinitionException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal InvalidFunctionBlockDefinitionException() : base("function block can only be final or abstract not both")
    {
    }
}
