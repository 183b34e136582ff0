using System;

namespace Calsavex.Compilers.PLCopen.Types;

public interface IEnumMember
{
    string Name { get; }

    /// <summary>
    /// The value is only occupying this space, if value is not explicitlyTyped<br/>
    /// If this is the default value(the One with value 0), then the variable is initialized with this value
    /// </summary>
    object Value { get; }
}
public interface IEnumMember<out T> : IEnumMember
    where T : IComparable<T>
{
    new T Value { get; }
    /// <summary>
    /// Boxes the typed value so non-generic consumers can read it without knowing T.
    /// </summary>
    object IEnumMember.Value => Value;
}
