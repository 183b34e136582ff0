/*
 * Exception for a time-of-day component out of range. Its message names the argument and appends
 * the valid range for the component that failed, which RangeFromPos picks from the ErrorPosition.
 */
using System.Runtime.Serialization;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class TimeOfDayOutOfRangeException : Exception
{
    /// <summary>
    /// RangeFromPos runs while the base message is built, before this object exists, which is why
    /// it is static.
    /// </summary>
    internal TimeOfDayOutOfRangeException(ErrorPosition errorPos, string argumentName) : base($"time of day argument '{argumentName}' out of range, valid {RangeFromPos(errorPos)}")
    {
    }

    protected TimeOfDayOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <summary>
    /// Maps each of the six ErrorPosition components to a range text; for example, Minute gives
    /// 'minute range : { 0 - 59 }'. Any other value throws UnexpectedEnumValueException while the
    /// message is built, so the caller gets that exception instead of this one.
    /// </summary>
    private static string RangeFromPos(ErrorPosition pos)
    {
        return pos switch
        {
            ErrorPosition.Hour => "hour range : { 0 - 24 }",
            ErrorPosition.Minute => "minute range : { 0 - 59 }",
            ErrorPosition.Second => "second range : { 0 - 59 }",
            ErrorPosition.Millisecond => "millisecond range : { 0 - 999 }",
            ErrorPosition.Microsecond => "microsecond range : { 0 - 999 }",
            ErrorPosition.Nanosecond => "nanosecond range : { 0 - 999 }",
            _ => throw new UnexpectedEnumValueException<ErrorPosition>(pos),
        };
    }
}
