namespace Calsavex.Compilers.PLCopen.ValueTypes;

/// <summary>
/// The part of a time of day that is out of range.
/// </summary>
public enum ErrorPosition
{
    Hour,
    Minute,
    Second,
    Millisecond,
    Microsecond,
    Nanosecond
}
