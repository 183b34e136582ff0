/*
 * Parses a duration literal such as T#1h30m into a constant TIME or LTIME Expression. After the
 * '#', the text is read as repeated groups of digits, optional decimal places and a unit. Each
 * group adds value times the unit factor to a running nanosecond total, which is then checked
 * against the maximum of the type chosen by the prefix.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.TimeLiteralMessages;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class TimeLiteral
{
    private enum TimeUnit { ns, us, ms, s, m, h, d }

    public static IOperationResult Parse(string literal)
    {
        if(!Commons.HasExpectedPrefix(literal, prefix => prefix == "t" || prefix == "time" || prefix == "ltime"))
            return NoTime(literal);

        string originalLiteral = literal;
        ulong nanoSeconds = 0;
        // Only a prefix starting with 'l' selects LTIME; t and time give TIME. This choice also
        // decides whether us and ns are accepted.
        bool isLong = char.ToLower(literal[0])=='l';
        IType type = TimeType(isLong);
        literal = literal[(literal.IndexOf('#') + 1)..];
        while(literal.Length > 0)
        {
            (ulong? value, string rest) = StringConsumer.ConsumeDigits(literal);
            // No digits consumed means the group does not start with a number, as in T#h, so the
            // literal is rejected.
            if(rest.Length == literal.Length) return NoTime(originalLiteral, type);
            literal = rest;
            (decimal? decimalPlaces, rest) = StringConsumer.ConsumeDecimalPlaces(literal);
            if(literal.StartsWith('.') && rest.Length == literal.Length) return NoTime(originalLiteral, type);
            literal = rest;
            (string unit, literal) = StringConsumer.ConsumeWhile(literal, char.IsLetter);
            unit = unit.ToLower();
            
            if(!IsUnit(unit, isLong)) return NoTime(originalLiteral, type);
            // IsUnit has already limited unit to names of TimeUnit members, so Enum.Parse finds a
            // match.
            var actualTimeUnit = (TimeUnit)Enum.Parse(typeof(TimeUnit), unit);
            if(value == null || decimalPlaces is null)
                return CannotApplyToUnit(originalLiteral, unit);
            var unitFactor = UnitFactor(actualTimeUnit);
            try
            {
                // For T#1h30m, the first pass adds 1 × HourFactor and the second adds 30 ×
                // MinuteFactor. Decimal places are scaled by the same factor and truncated to
                // whole nanoseconds by the cast. An overflow in the sum or in that cast throws and
                // is reported as too big for every time type.
                nanoSeconds = checked(nanoSeconds + value.Value*unitFactor + (ulong)(decimalPlaces.Value * unitFactor));
            }
            catch
            {
                return TooBigForAnyTime(originalLiteral);
            }
        }

        return TimeResult(originalLiteral, new LongTime(nanoSeconds), isLong);
    }

    private static IType TimeType(bool isLong)
    {
        return isLong ? PLCopenTypeSystem.Ltime : PLCopenTypeSystem.Time;
    }

    private static IOperationResult TimeResult(string token, LongTime time, bool isLong)
    {
        // TIME goes through the explicit Time conversion and is compared with Time.MaxValue; LTIME
        // is compared with LongTime.MaxValue.
        return isLong ? LongTimeResult(token, time) : ShortTimeResult(token, (Time)time);
    }

    private static IOperationResult LongTimeResult(string token, LongTime time)
    {
        return time > LongTime.MaxValue ? TooBigForAnyTime(token) : OperationResult.Success(new Expression(true, PLCopenTypeSystem.Ltime, time));
    }

    private static IOperationResult ShortTimeResult(string token, Time time)
    {
        return time > Time.MaxValue
            ? TooBigForTime(token)
            : OperationResult.Success(new Expression(true, PLCopenTypeSystem.Time, time));
    }

    private static ulong UnitFactor(TimeUnit unit) => unit switch
    {
        TimeUnit.ns => 1ul,
        TimeUnit.us => LongTime.MicroSecFactor,
        TimeUnit.ms => LongTime.MilliSecFactor,
        TimeUnit.s => LongTime.SecondFactor,
        TimeUnit.m => LongTime.MinuteFactor,
        TimeUnit.h => LongTime.HourFactor,
        TimeUnit.d => LongTime.DayFactor,
        _ => throw new UnexpectedEnumValueException<TimeUnit>(unit)
    };

    private static bool IsUnit(string unit, bool isLong)
    {
        // us and ns are accepted only for LTIME, so T#5us fails as not a TIME.
        return unit == "d" || unit == "h" || unit == "m" || unit == "s" || unit == "ms"
            || isLong && (unit == "us" || unit == "ns");
    }
}
