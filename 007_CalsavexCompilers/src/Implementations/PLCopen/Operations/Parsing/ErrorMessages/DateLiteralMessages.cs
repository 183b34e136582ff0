/*
 * Faulted results for date literals, one per failed check: too big overall, year, month or day out
 * of range, or not a date at all. The caller passes the type name shown in each message. For the
 * year and overall upper bounds the caller also passes the maximum LongDate, while the lower year
 * bound always comes from LongDate.MinValue.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class DateLiteralMessages
{
    private const int MonthsInYear = 12;

    public static IOperationResult TooBig(string token, string type, LongDate maxValue) => new OperationResult(
        OperationReturnCode.Faulted,
        $"{type} value '{token}' too big, max {type} is '{maxValue}'");

    public static IOperationResult YearTooSmall(string token, string type) => new OperationResult(
        OperationReturnCode.Faulted,
        $"year too small at {type} value '{token}', year must be greater or equal than '{LongDate.MinValue.Year}'");

    public static IOperationResult YearTooBig(string token, string type, LongDate maxValue) => new OperationResult(
        OperationReturnCode.Faulted,
        $"year too big at {type} value '{token}', year must be smaller or equal than '{maxValue.Year}'");

    public static IOperationResult MonthTooSmall(string token, string type) => new OperationResult(
        OperationReturnCode.Faulted,
        $"month too small at {type} value '{token}', month must be greater or equal than '1'");

    public static IOperationResult MonthTooBig(string token, string type) => new OperationResult(
        OperationReturnCode.Faulted,
        $"month too big at {type} value '{token}', month must be smaller or equal than '{MonthsInYear}'");

    public static IOperationResult DayTooSmall(string token, string type) => new OperationResult(
        OperationReturnCode.Faulted,
        $"day too small at {type} value '{token}', day must be greater or equal than '1'");

    public static IOperationResult DayTooBig(string token, string type) => new OperationResult(
        OperationReturnCode.Faulted, DateToBigMessage(token, type));

    /// <summary>
    /// Rebuilds year and month from the token to explain the day limit. For "2023-02-30" the text
    /// before the first '-' gives 2023, the rest "02-30" gives month 2, and the message says
    /// February (2) in 2023 has only 28 days. The token must therefore start with year and month as
    /// digits, each followed by '-', and hold a month from 1 to 12, or IndexOf, int.Parse or
    /// DateOnly throws. The month name follows the current culture.
    /// </summary>
    private static string DateToBigMessage(string token, string type)
    {
        string dateAsString = token;
        int year = int.Parse(dateAsString[..dateAsString.IndexOf('-')]);
        dateAsString = dateAsString[(dateAsString.IndexOf('-') + 1)..];
        int month = int.Parse(dateAsString[..dateAsString.IndexOf('-')]);

        return $"day too big at {type} value '{token}', " +
            $"month '{new DateOnly(year, month, 1):MMMM}' ({month}) in year '{year}' " +
            $"has only {DateTime.DaysInMonth(year, month)} days";
    }

    public static IOperationResult NoDate(string token, string type) => Commons.NotOfType(token, type);
    public static IOperationResult NoDate(string token) => Commons.NotOfType(token, "date");
}
