namespace Calsavex.Shared.Types.Maybe;

/// <summary>
/// States of an optional value. HasValue comes first, so it is the default.
/// </summary>
internal enum MaybeStatus
{
    HasValue,
    Empty
}
