/*
 * Gives fixed English texts to the legacy item types, grouped by namespace into common, step and
 * zone texts. Each one is an expression-bodied property, so every read returns the same literal
 * and nothing is looked up by culture.
 */
namespace Bridelor.Core.BridelorCreatorTypes
{
    /// <summary>Texts shared by the legacy item types.</summary>
    public static class CreatorTypesCommonResource
    {
        public static string CmzParameter_Name => "CMZ parameter";
        public static string DeclarationAsHardwareInput_Tooltip => "Declare the signal as a hardware input of the PLC.";
        public static string Inverted_DisplayName => "Inverted";
    }
}

namespace Bridelor.Core.BridelorCreatorTypes.Steps
{
    /// <summary>Texts of the step properties.</summary>
    public static class StepResource
    {
        /// <summary>
        /// Display names of the parameter properties that a step carries.
        /// </summary>
        public static string MasterBitParameter_Name => "Master bit parameter";
        public static string StepCurrentTimeParameter_Name => "Step current time parameter";
        public static string StepTimeoutParameter_Name => "Step timeout parameter";
        public static string TimerParameter_Name => "Timer parameter";
    }
}

namespace Bridelor.Core.BridelorCreatorTypes.Zones
{
    /// <summary>Texts of the zone properties.</summary>
    public static class ZoneResource
    {
        /// <summary>
        /// Display names of the zone properties; the analog set point texts pair input with output,
        /// and the window texts pair negative with positive.
        /// </summary>
        public static string InputAnalogSetpointParameter_Name => "Input analog set point parameter";
        public static string InputParameter_Name => "Input parameter";
        public static string OutputAnalogSetpointParameter_Name => "Output analog set point parameter";
        public static string OutputDistribution_Name => "Output distribution";
        public static string WindowNegativeParameter_Name => "Window negative parameter";
        public static string WindowPositiveParameter_Name => "Window positive parameter";
        public static string ZoneMemParent_Name => "Memory zone parent";
    }
}
