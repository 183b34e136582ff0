/*
 * Parses date literals with a d, date, ld or ldate prefix into Date or Ldate expressions. The text
 * after the prefix is read as three digit groups, year, month and day, each followed by one
 * separator character; the Position enum drives this order and SetAtPosition checks each number
 * against the calendar and the chosen type's maximum. Any failed check maps through SetReturnCode
 * to a matching error message. DateAndTimeLiteral calls ParseWithoutPrefix directly with dateOnly
 * false so that a time part may follow the day.
 */
using System;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.DateLiteralMessages;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;
using DateType = Calsavex.Compilers.PLCopen.ValueTypes.Date;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class DateLiteral
{
    /// <summary>
    /// The single-argument form demands that nothing but the date follows the prefix.
    /// </summary>
    public static IOperationResult Parse(string literal) { return Parse(literal, true); }

    public static IOperationResult Parse(string literal, bool dateOnly)
    {
        if (!Commons.HasExpectedPrefix(
                literal,
                prefix => prefix is "date" or "ldate" or "ld" or "d"))
            return NoDate(literal);

        var typeToken = literal[..literal.IndexOf('#')].ToLower();
        // Cuts off the prefix and the '#', leaving only the date digits and separators.
        literal = literal[(typeToken.Length + 1)..];

        return ParseWithoutPrefix(literal, typeToken, dateOnly);
    }

    public static IOperationResult ParseWithoutPrefix(string literal, string type, bool dateOnly = true)
    {
        // Any type token starting with 'l' selects Ldate and the larger maximum; others use
        // Date.MaxValue widened to LongDate so both share one code path.
        var isLong = char.ToLower(type[0]) == 'l';
        var maxDate = MaxDateValue(isLong);

        // Values are built up as LongDate whatever the target type and narrowed only in
        // ExpressionFromDateValue.
        var currentDate = new LongDate();
        var position = Position.Year;

        var i = 0;
        while (i < literal.Length && position != Position.Done)
        {
            var end = i;
            for (; end < literal.Length && char.IsDigit(literal[end]); end++) {}

            if (!int.TryParse(literal[i..end], out var value))
                // number could not be parsed because it is too big
                return position switch
                {
                    Position.Year => YearTooBig(literal, type, maxDate),
                    Position.Month => MonthTooBig(literal, type),
                    Position.Day => DayTooBig(literal, type),
                    _ => TooBig(literal, type, maxDate),
                };

            // The checked value replaces currentDate only on Ok, because SetResult carries no
            // value for any other code.
            var result = SetAtPosition(position, currentDate, value, maxDate);
            if (result.ReturnCode != SetReturnCode.Ok)
                return OperationResultFromPositionSet(result.ReturnCode, literal, type, maxDate);
            currentDate = result.Value!.Value;
            position = position.Next();
            // Skips exactly one character after the digits as the separator, without checking
            // which character it is.
            i = end + 1;
        }

        // && binds tighter than ||: the text fails if fewer than three groups were read, or, when
        // dateOnly is set, if characters remain after the day.
        if (dateOnly && i < literal.Length || position != Position.Done)
            return NoDate(literal, type);
        return Success(
            ExpressionFromDateValue(
                currentDate,
                isLong));
    }

    private static LongDate MaxDateValue(bool isLong)
    { return isLong ? LongDate.MaxValue : (LongDate)DateType.MaxValue; }

    private static IExpression ExpressionFromDateValue(LongDate date, bool isLong)
    {
        return isLong
            ? new Expression(true, PLCopenTypeSystem.Ldate, date)
            : new Expression(true, PLCopenTypeSystem.Date, (DateType)date);
    }

    /// <summary>
    /// Maps every non-Ok code to its message; Ok is never passed here, so it falls to the
    /// exception.
    /// </summary>
    private static IOperationResult OperationResultFromPositionSet(SetReturnCode handleResult, string token, string type, LongDate maxDate)
    {
        return handleResult switch
        {
            SetReturnCode.TooBig => TooBig(token, type, maxDate),
            SetReturnCode.YearTooBig => YearTooBig(token, type, maxDate),
            SetReturnCode.YearTooSmall => YearTooSmall(token, type),
            SetReturnCode.MonthTooBig => MonthTooBig(token, type),
            SetReturnCode.MonthTooSmall => MonthTooSmall(token, type),
            SetReturnCode.DayTooBig => DayTooBig(token, type),
            SetReturnCode.DayTooSmall => DayTooSmall(token, type),
            _ => throw new UnexpectedEnumValueException<SetReturnCode>(handleResult),
        };
    }

    private enum Position
    {
        Year,
        Month,
        Day,
        Done,
    }

    private enum SetReturnCode
    {
        Ok,
        TooBig,
        YearTooSmall,
        YearTooBig,
        MonthTooSmall,
        MonthTooBig,
        DayTooSmall,
        DayTooBig,
    }

    /// <summary>
    /// Value is set only when ReturnCode is Ok.
    /// </summary>
    private sealed class SetResult
    {
        public SetResult(SetReturnCode returnCode, LongDate? result = null)
        {
            Value = result;
            ReturnCode = returnCode;
        }

        public LongDate? Value { get; }

        public SetReturnCode ReturnCode { get; }
    }

    /// <summary>
    /// The loop in ParseWithoutPrefix stops at Done, so the Done branch is not reached from there.
    /// </summary>
    private static Position Next(this Position pos)
    {
        return pos switch
        {
            Position.Year => Position.Month,
            Position.Month => Position.Day,
            Position.Day => Position.Done,
            Position.Done => throw new OverflowException("cannot decrement position"),
            _ => throw new UnexpectedEnumValueException<Position>(pos),
        };
    }

    private static SetResult SetAtPosition(Position pos, LongDate date, int value, LongDate maxDate)
    {
        return pos switch
        {
            Position.Year => SetAtYear(date, value, maxDate),
            Position.Month => SetAtMonth(date, value, maxDate),
            Position.Day => SetAtDay(date, value, maxDate),
            _ => throw new UnexpectedEnumValueException<Position>(pos),
        };
    }

    private static SetResult SetAtYear(LongDate date, int value, LongDate maxDate)
    {
        // Years below LongDate.MinValue.Year are rejected for both types; the upper limit is the
        // chosen type's maximum year.
        return value < LongDate.MinValue.Year
            ? new SetResult(SetReturnCode.YearTooSmall)
            : value > maxDate.Year
                ? new SetResult(SetReturnCode.YearTooBig)
                : new SetResult(
                    SetReturnCode.Ok,
                    date.SetYear(value));
    }

    private static SetResult SetAtMonth(LongDate date, int value, LongDate maxDate)
    {
        // Month 13 always reports MonthTooBig; a month from 1 to 12 is TooBig only in the maximum
        // year and after the maximum month.
        return value < 1
            ? new SetResult(SetReturnCode.MonthTooSmall)
            : value > 12
                ? new SetResult(SetReturnCode.MonthTooBig)
                : date.Year == maxDate.Year && value > maxDate.Month
                    ? new SetResult(SetReturnCode.TooBig)
                    : new SetResult(
                        SetReturnCode.Ok,
                        date.SetMonth(value));
    }

    private static SetResult SetAtDay(LongDate date, int value, LongDate maxDate)
    {
        // The day limit comes from DateTime.DaysInMonth for the year and month already set, so
        // leap years count: day 29 of month 2 passes only in a leap year.
        return value < 1
            ? new SetResult(SetReturnCode.DayTooSmall)
            : value > DateTime.DaysInMonth(date.Year, date.Month)
                ? new SetResult(SetReturnCode.DayTooBig)
                : date.Year == maxDate.Year && date.Month == maxDate.Month && value > maxDate.Day
                    ? new SetResult(SetReturnCode.TooBig)
                    : new SetResult(
                        SetReturnCode.Ok,
                        date.SetDay(value));
    }
}
