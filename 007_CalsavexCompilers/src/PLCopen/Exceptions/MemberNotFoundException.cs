/*
 * Exception for a lookup by name that finds no member on a type; the message shows both the type's
 * string form and the name.
 */
using System.Runtime.Serialization;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class MemberNotFoundException : Exception
{
    protected MemberNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    internal MemberNotFoundException(string memberName, IType type) : base($"type '{type}' has no member with name '{memberName}'")
    {
    }
}
