/*
 * Parses date-and-time literals with a dt, ldt, date_and_time or ldate_and_time prefix, followed
 * by year-month-day-hour:minute with optional seconds and fraction. After the prefix check and a
 * whole-text shape check with a regex, DateLiteral reads the date part and TimeOfDayLiteral the
 * part after the last '-'. Both results are then joined into a plain or long DateAndTime value,
 * and only a combination past the type's maximum is rejected.
 */
using System;
using System.Text.RegularExpressions;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing;
using Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.ValueTypes;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages.DateAndTimeLiteralMessages;
using static Calsavex.Compilers.Implementations.PLCopen.Operations.Results.OperationResult;
namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.Literals;

internal static class DateAndTimeLiteral
{
    public static IOperationResult Parse(string literal)
    {
        if (!Commons.HasExpectedPrefix(
                literal,
                prefix => prefix is "date_and_time" or "dt" or "ldt" or "ldate_and_time"))
            return NoDateAndTime(literal);


        var type = literal[..literal.IndexOf('#')].ToLower();
        // A leading 'l' selects the long types; DateLiteral.ParseWithoutPrefix applies the same
        // first-letter rule to the type token, so the casts below match its result.
        var isLong = char.ToLower(literal[0]) == 'l';
        literal = literal[(literal.IndexOf('#') + 1)..];

        const string regex = @"\d{4}-\d\d?-\d\d?-\d\d?:\d\d?(:\d\d?(\.\d+)?)?";
        var match = Regex.Match(literal, regex, RegexOptions.Compiled, TimeSpan.FromSeconds(1));
        // Regex.Match returns the first match anywhere, so comparing its value with the text
        // forces the pattern to cover the whole literal.
        if (!match.Success || match.Value != literal)
            return NoDateAndTime(literal, type);

        // dateOnly is false, so the time text left after the day is not an error.
        var dateResult = DateLiteral.ParseWithoutPrefix(literal, type, false);
        if (dateResult.ReturnCode != OperationReturnCode.Ok)
            return dateResult;
        // The time part holds no '-', so the last '-' is the one before the hour; from here
        // literal holds only the time text, which is also the token passed to the error messages
        // below.
        literal = literal[(literal.LastIndexOf('-') + 1)..];
        var timeOfDayResult = TimeOfDayLiteral.ParseWithoutPrefix(literal, type);
        if (timeOfDayResult.ReturnCode != OperationReturnCode.Ok)
            return timeOfDayResult;


        return isLong
            ? LongDateTime(
                dateResult.Expression,
                timeOfDayResult.Expression,
                literal)
            : DateTime(
                dateResult.Expression,
                timeOfDayResult.Expression,
                literal);
    }

    private static IOperationResult LongDateTime(IExpression dateExpr, IExpression timeExpression, string token)
    {
        var date = (LongDate)dateExpr.Value!;
        var timeOfDay = (LongTimeOfDay)timeExpression.Value!;
        return IsOutOfBounds(date, timeOfDay)
            ? TooBigLong(token)
            : Success(
                new Expression(
                    true,
                    PLCopenTypeSystem.LdateAndTime,
                    new LongDateAndTime(date, timeOfDay)));
    }

    private static IOperationResult DateTime(IExpression dateExpr, IExpression timeExpression, string token)
    {
        var date = (Date)dateExpr.Value!;
        var timeOfDay = (TimeOfDay)timeExpression.Value!;
        return IsOutOfBounds(date, timeOfDay)
            ? TooBig(token)
            : Success(
                new Expression(
                    true,
                    PLCopenTypeSystem.DateAndTime,
                    new DateAndTime(date, timeOfDay)));
    }

    private static bool IsOutOfBounds(LongDate date, LongTimeOfDay timeOfDay)
    {
        // Each part was range-checked on its own, so only the maximum date itself can overflow,
        // and only through a later time of day.
        return date == LongDate.MaxValue && timeOfDay > LongDateAndTime.MaxValue.Time;
    }

    private static bool IsOutOfBounds(Date date, TimeOfDay timeOfDay)
    {
        return date == Date.MaxValue && timeOfDay > DateAndTime.MaxValue.Time;
    }
}
