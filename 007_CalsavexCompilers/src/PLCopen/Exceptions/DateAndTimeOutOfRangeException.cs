/*
 * Exception for a date-and-time value above its allowed maximum; the message embeds the offending
 * text and the maximum in its string form.
 */
using System.Runtime.Serialization;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.PLCopen.Exceptions;

[Serializable]
public class DateAndTimeOutOfRangeException : Exception
{
    /// <summary>
    /// Internal, so only code in this assembly can raise it.
    /// </summary>
    internal DateAndTimeOutOfRangeException(string value, LongDateAndTime maxValue) : base($"date value '{value}' out of range, max value is '{maxValue}'")
    {
    }

    protected DateAndTimeOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
