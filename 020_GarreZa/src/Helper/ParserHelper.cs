/*
 * Translates TwinCAT parameter types and parser errors into the forms the rest of the application
 * uses. GetParserType maps each enum value to a PLCopen type object. MakeOutputError wraps a parse
 * error in an OutputError, taking its severity and message text from the two private helpers.
 */
using Calsavex.Compilers;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Types;
using GarreZa.Features.Output.Model;
using Bridelor.Core;

namespace GarreZa.Helper
{
    internal static class ParserHelper
    {
        public static IType GetParserType(ParameterTwinCatType type)
        {
            // String maps to a PLCopen string of length 80. Any enum value without an arm throws,
            // so each new enum member needs a case here.
            return type switch
            {
                ParameterTwinCatType.Void => PLCopenTypeSystem.Void,

                // Beckhoff wants BOOL
                ParameterTwinCatType.Bool => PLCopenTypeSystem.Bool,

                ParameterTwinCatType.Byte => PLCopenTypeSystem.Byte,
                ParameterTwinCatType.Word => PLCopenTypeSystem.Word,
                ParameterTwinCatType.DWord => PLCopenTypeSystem.Dword,

                ParameterTwinCatType.SInt => PLCopenTypeSystem.Sint,
                ParameterTwinCatType.Int => PLCopenTypeSystem.Int,
                ParameterTwinCatType.DInt => PLCopenTypeSystem.Dint,
                ParameterTwinCatType.LInt => PLCopenTypeSystem.Lint,
                ParameterTwinCatType.USInt => PLCopenTypeSystem.Usint,
                ParameterTwinCatType.UInt => PLCopenTypeSystem.Uint,
                ParameterTwinCatType.UDInt => PLCopenTypeSystem.Udint,
                ParameterTwinCatType.ULInt => PLCopenTypeSystem.Ulint,

                ParameterTwinCatType.Real => PLCopenTypeSystem.Real,
                ParameterTwinCatType.LReal => PLCopenTypeSystem.Lreal,

                ParameterTwinCatType.Time => PLCopenTypeSystem.Time,

                ParameterTwinCatType.String => PLCopenTypeSystem.String(80),

                _ => throw new ArgumentException(
                    $"ParameterTwinCatType '{type}' needs to be added to the implementation of method '{nameof(GetParserType)}'")
            };
        }

        public static OutputError MakeOutputError(IParseError error, OutputErrorId id, Guid pageId, bool showCodePosition = false)
        {
            // A null error is rejected with ArgumentException, not ArgumentNullException.
            if (error == null) throw new ArgumentException($"Argument '{nameof(error)}' must not be null.");

            return new OutputError
            {
                Id = id,
                PageId = pageId,
                Severity = GetSeverity(error),
                Message = ErrorMessage(error, showCodePosition)
            };
        }

        private static string ErrorMessage(IParseError error, bool showCodePosition = false)
        {
            // Only Warning and Error get their own labels; every other severity shares the
            // fallback label.
            var category = error.Severity switch
            {
                Calsavex.Compilers.ErrorSeverity.Warning => "Warning",
                Calsavex.Compilers.ErrorSeverity.Error => "Error",
                _ => "Information "
            };

            // For a warning whose Start prints as 12 and whose message is "x", showCodePosition
            // true gives "Warning at position (12): x" and false gives "Warning: x".
            var codePosition = showCodePosition ? $" at position ({error.Start}): " : ": ";

            return category + codePosition + error.Message;
        }

        private static Features.Output.Model.ErrorSeverity GetSeverity(IParseError error)
        {
            // Uses the same branches as the label in ErrorMessage, so the OutputError severity and
            // the message prefix stay in step; anything but Warning or Error becomes Info.
            return error.Severity switch
            {
                Calsavex.Compilers.ErrorSeverity.Warning => Features.Output.Model.ErrorSeverity.Warning,
                Calsavex.Compilers.ErrorSeverity.Error => Features.Output.Model.ErrorSeverity.Error,
                _ => Features.Output.Model.ErrorSeverity.Info
            };
        }
    }
}
