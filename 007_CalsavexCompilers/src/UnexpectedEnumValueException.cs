/*
 * Exception for an enum value the code does not support. Its message names both the value and the
 * enum type.
 */
using System;

namespace Calsavex.Compilers;

[Serializable]
public class UnexpectedEnumValueException<T> : Exception
{
    internal UnexpectedEnumValueException(T value)
        : base($"value '{value}' of enum '{typeof(T).Name}' is not suppoerted") 
    {}
    
    protected UnexpectedEnumValueException(
        System.Runtime.Serialization.SerializationInfo info, 
        System.Runtime.Serialization.StreamingContext context) : base(info, context)
    {}
}
