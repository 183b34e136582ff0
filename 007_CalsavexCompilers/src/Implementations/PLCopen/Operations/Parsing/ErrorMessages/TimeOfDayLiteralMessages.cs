/*
 * Builds the faulted OperationResult values reported while parsing time-of-day literals. Each
 * message starts with the type text passed in, and the range messages embed the limits held in the
 * constants. NoTimeOfDay goes through the shared Commons.NotOfType helper instead.
 */
using Calsavex.Compilers.Implementations.PLCopen.Operations.Results;

namespace Calsavex.Compilers.Implementations.PLCopen.Operations.Parsing.ErrorMessages
{
    internal static class TimeOfDayLiteralMessages
    {
        /// <summary>
        /// Hours and minutes are stated as inclusive maxima, 23 and 59, while seconds use an
        /// exclusive bound, so that message reads smaller than 60.
        /// </summary>
        private const int MaxHourValue = 23;
        private const int MaxMinuteValue = 59;
        private const int SecondsPerMinute = 60;

        /// <summary>
        /// token is quoted to show where the value could not be applied; the hours, minutes and
        /// seconds variants differ only in the unit word.
        /// </summary>
        public static IOperationResult CannotApplyAtHour(string token, string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} hours value at '{token}' can not be applied");
        }

        public static IOperationResult CannotApplyAtMinutes(string token, string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} minutes value at '{token}' can not be applied");
        }

        public static IOperationResult CannotApplyAtSeconds(string token, string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} seconds value at '{token}' can not be applied");
        }

        public static IOperationResult TooManyHours(string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} hour value must not be greater than '{MaxHourValue}'");
        }

        public static IOperationResult TooManyMinutes(string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} minute value must not be greater than '{MaxMinuteValue}'");
        }

        public static IOperationResult TooManySeconds(string type)
        {
            return new OperationResult(OperationReturnCode.Faulted, $"{type} second value must be smaller than '{SecondsPerMinute}'");
        }

        public static IOperationResult NoTimeOfDay(string token)
            => Commons.NotOfType(token, "time_of_day");
    }
}
