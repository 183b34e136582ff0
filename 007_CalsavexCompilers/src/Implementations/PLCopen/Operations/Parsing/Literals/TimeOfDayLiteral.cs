/*
 * Parses time-of-day literals such as TOD#12:30:15.5 into a constant TIME_OF_DAY or LTIME_OF_DAY
 * Expression. Parse checks and strips the prefix. ParseWithoutPrefix then walks the hour, minute
 * and second fields, checks each against its bound, and sets it on a LongTimeOfDay before reading
 * any fractional seconds in groups of three digits. Text left over is a fault, and the short type
 * is produced by converting the long value.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.ValueTypes;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.TimeOfDayLiteralMessages;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class TimeOfDayLiteral
{
    /// <summary>
    /// Fields in the order they are read; the main loop stops after Second, and the sub-second
    /// positions are reached only through ConsumeSecondDecimalDigits.
    /// </summary>
    private enum Position { Hour, Minute, Second, Millisecond, MicroSecond, NanoSecond, Done }

    private const int HoursPerDay = 24;
    private const int MinutesPerHourOrSecondsPerMinute = 60;

    public static IOperationResult Parse(string literal)
    {
        if(!Commons.HasExpectedPrefix(literal,
            prefix => prefix is "ltod" or "tod" or "ltime_of_day" or "time_of_day"))
            return NoTimeOfDay(literal);

        string typeName = literal[..literal.IndexOf('#')].ToLower();
        // typeName is as long as the text before '#', so adding 1 also skips the '#'.
        literal = literal[(typeName.Length + 1)..];        
        return ParseWithoutPrefix(literal, typeName);
    }

    internal static IOperationResult ParseWithoutPrefix(string literal, string typeName)
    {
        string originalLiteral = literal;
        var timeOfDay = new LongTimeOfDay();
        Position position = Position.Hour;
        bool isLong = char.ToLower(typeName[0]) == 'l';
        // The loop also ends when the text runs out. A shorter value such as 12:30 therefore
        // leaves the later fields as new LongTimeOfDay() holds them.
        while(literal.Length > 0 && position != Position.Done)
        {
            (ulong? posValue, literal) = StringConsumer.ConsumeDigits(literal);
            // position here is always Hour, Minute or Second, since Done ends the loop, so
            // CannotApplyFromPos and OutOfUpperBound never reach their throwing arms.
            if(posValue is null)
                return CannotApplyFromPos(position, originalLiteral, typeName);
            if(!IsWithinBounds(posValue.Value, position))
                return OutOfUpperBound(position, typeName);

            timeOfDay = SetAtTimeOfDayPos(timeOfDay, position, posValue.Value);

            // The ':' after a field is optional. A colon after the seconds is also stripped, but
            // the loop then ends and any leftover text makes the literal a fault.
            if(literal.Length > 0 && literal[0] == ':')
                literal = literal[1..];

            if(position == Position.Second && literal.StartsWith('.'))
            {
                (timeOfDay, literal) = ConsumeSecondDecimalDigits(literal, timeOfDay, isLong);
                // Fractional seconds are the last part, so the loop ends here.
                break;
            }
            position = position == Position.Second ? Position.Done : NextPos(position);
        }

        if(literal.Length > 0)
            return NoTimeOfDay(originalLiteral);
        
        return OperationResult.Success(isLong
            ? new Expression(true, PLCopenTypeSystem.LtimeOfDay, timeOfDay)
            : new Expression(true, PLCopenTypeSystem.TimeOfDay, (TimeOfDay)timeOfDay));
    }

    private static LongTimeOfDay SetAtTimeOfDayPos(LongTimeOfDay timeOfDay, Position pos, ulong value) => pos switch 
    {
        Position.Hour => timeOfDay.SetHour((int)value),
        Position.Minute => timeOfDay.SetMinute((int)value),
        Position.Second => timeOfDay.SetSecond((int)value),
        Position.Millisecond => timeOfDay.SetMillisecond((int)value),
        Position.MicroSecond => timeOfDay.SetMicrosecond((int)value),
        Position.NanoSecond => timeOfDay.SetNanoSecond((int)value),
        _ => throw new UnexpectedEnumValueException<Position>(pos)
    };

    /// <summary>
    /// Reads the digits after '.' in groups of three, padding a short group with zeros on the
    /// right. So .5 becomes 500 ms, and .1234567 gives 123 ms, 456 us and 700 ns for the long type.
    /// The short type stops after milliseconds. Digits past the last used group are dropped, since
    /// all digits were consumed up front.
    /// </summary>
    private static Consumption<LongTimeOfDay> ConsumeSecondDecimalDigits(string secondDecDigits, LongTimeOfDay timeOfDay,
        bool isLong)
    {
        secondDecDigits = secondDecDigits[1..];
        (string secDecAsString, secondDecDigits) = StringConsumer.ConsumeWhile(secondDecDigits, char.IsDigit);
        var pos = Position.Millisecond;
        while(secDecAsString.Length > 0 && pos != Position.Done && (isLong || pos != Position.MicroSecond))
        {
            for(int i = secDecAsString.Length; i < 3; i++)
                secDecAsString = $"{secDecAsString}0";
            
            timeOfDay = SetAtTimeOfDayPos(timeOfDay, pos, ulong.Parse(secDecAsString[..3]));
            secDecAsString = secDecAsString[3..];
            pos = NextPos(pos);
        }
        return new(timeOfDay, secondDecDigits);
    }

    private static IOperationResult CannotApplyFromPos(Position pos, string token, string type) => pos switch
    {
        Position.Hour => CannotApplyAtHour(token, type),
        Position.Minute => CannotApplyAtMinutes(token, type),
        Position.Second => CannotApplyAtSeconds(token, type),
        _ => throw new UnexpectedEnumValueException<Position>(pos)
    };

    /// <summary>
    /// Hours must be below 24 and every other field below 60, so 23:59:59 is the largest accepted
    /// clock value.
    /// </summary>
    private static bool IsWithinBounds(ulong value, Position pos) => (pos == Position.Hour && value < HoursPerDay) 
        || (pos != Position.Hour && value < MinutesPerHourOrSecondsPerMinute);

    private static IOperationResult OutOfUpperBound(Position pos, string type) => pos switch
    {
        Position.Hour => TooManyHours(type),
        Position.Minute => TooManyMinutes(type),
        Position.Second => TooManySeconds(type),
        _ => throw new UnexpectedEnumValueException<Position>(pos)
    };

    private static Position NextPos(Position pos) => pos switch
    {
        Position.Hour => Position.Minute,
        Position.Minute => Position.Second,
        Position.Second => Position.Millisecond,
        Position.Millisecond => Position.MicroSecond,
        Position.MicroSecond => Position.NanoSecond,
        Position.NanoSecond => Position.Done,
        Position.Done => Position.Done,
        _ => throw new UnexpectedEnumValueException<Position>(pos)
    };
}
