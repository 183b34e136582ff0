/*
 * Holds method names as private string constants and exposes each one through a static get-only
 * property, so every name is spelled in a single place for code that refers to these methods by
 * name.
 */
namespace GarreZa.Hmi.Builder.WellKnownConstants
{
    internal class WellKnownBuilderConstants
    {
        internal static string GetProcessValueStringValueMethodName => GetProcessValueStringValueMethodNameValue;
        internal static string GetProcessValueBoolValueMethodName => GetProcessValueBoolValueMethodNameValue;


        internal static string GetProcessValueDoubleValueMethodName => GetProcessValueDoubleValueMethodNameValue;

        internal static string CallbackMethodName => CallbackMethodNameValue;

        internal static string CallbackWithEventArgsMethodName => CallbackWithEventArgsMethodNameValue;

        /// <summary>
        /// Changing one of these values renames the method for every caller that goes through the
        /// matching property.
        /// </summary>
        private const string GetProcessValueStringValueMethodNameValue = "GetProcessValueStringValue";
        private const string GetProcessValueBoolValueMethodNameValue = "GetProcessValueBoolValue";

        private const string GetProcessValueDoubleValueMethodNameValue = "GetProcessValueDoubleValue";

        private const string CallbackMethodNameValue = "Callback";

        private const string CallbackWithEventArgsMethodNameValue = "CallbackWithEventArgs";
    }
}
