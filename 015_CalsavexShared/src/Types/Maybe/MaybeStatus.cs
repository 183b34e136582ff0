namespace Calsavex.Shared.Types.Maybe;

/// <summary>
/// States of an optional value. Empty comes first, so it is the default.
/// </summary>
internal enum MaybeStatus
{
    Empty,
    HasValue
}
