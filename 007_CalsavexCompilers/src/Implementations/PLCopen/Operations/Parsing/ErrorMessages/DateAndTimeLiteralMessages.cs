/*
 * Faulted results for date-and-time literals. The too-big errors cover the plain and the long
 * variant, and each quotes its type and that type's MaxValue. The not-of-type errors reuse
 * Commons.NotOfType, either with the fixed name date_and_time or with a type name the caller
 * passes.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages;

internal static class DateAndTimeLiteralMessages
{
    public static IOperationResult TooBigLong(string token)
        => TooBig(PLCopenTypeSystem.LdateAndTime, token, LongDateAndTime.MaxValue);
    public static IOperationResult TooBig(string token)
        => TooBig(PLCopenTypeSystem.DateAndTime, token, DateAndTime.MaxValue);

    /// <summary>
    /// maxValue is taken as object and formatted by interpolation, so the message shows whatever
    /// ToString that value type provides.
    /// </summary>
    private static IOperationResult TooBig(IType type, string token, object maxValue) => new OperationResult(
        OperationReturnCode.Faulted,
        $"{type} value '{token}' too big, max value of {type} is '{maxValue}'");

    public static IOperationResult NoDateAndTime(string token) => Commons.NotOfType(token, "date_and_time");
    public static IOperationResult NoDateAndTime(string token, string type)
        => Commons.NotOfType(token, type);
}
