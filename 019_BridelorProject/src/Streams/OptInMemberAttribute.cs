namespace Calsavex.Streams;

/// <summary>
/// Marks a member that a stream serializer writes only when asked to. A plain marker: nothing in
/// the suite reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public sealed class OptInMemberAttribute : Attribute
{
}
