/*
 * Holds string constants for default item names and descriptions, and maps each CMZ type to a
 * display name. GetName reads from a fixed four-entry table, and the factory uses it to name new
 * CMZ collections.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.ProjectItems
{
    class ProjectItemNames
    {
        internal const string NameParameter = "Parameter";
        internal const string NameFunction = "Function";
        internal const string NameLocalization = "Localization";
        internal const string NameParameterLists = "ParameterLists";
        internal const string NameMxic = "MXIC";
        internal const string NameSystemLayer = "SystemLayer";
        internal const string NameLogicLayer = "LogicLayer";
        internal const string NameZones = "Zones";
        internal const string NameGroups = "Groups";
        internal const string NameSteps = "Steps";
        internal const string NameReadmeFile = "Readme";
        internal const string NameHmiSettings = "HMISettings";
        internal const string NameHmiInfo = "HMIInfo";
        internal const string NameProjectImages = "Images";
        internal const string NameProjectReferences = "References";
        internal const string NameGenerationSettings = "GenerationSettings";
        internal const string NameTargetSystemInfo = "TargetSystemInfo";
        internal const string NameFunctionInstances= "FunctionInstances";
        internal const string NameFunctionCompositionInstances= "FunctionCompositionInstances";

        internal const string DescriptionEmpty = "";
        internal const string DescriptionParameter = "Parameter";
        internal const string DescriptionFunction = "Function";
        internal const string DescriptionLocalization = "Localization";
        internal const string DescriptionParameterLists = "ParameterLists";
        internal const string DescriptionMxic = "MXIC";
        internal const string DescriptionSystemLayer = "SystemLayer";
        internal const string DescriptionLogicLayer = "LogicLayer";
        internal const string DescriptionZones = "Zones";
        internal const string DescriptionSteps = "Steps";
        internal const string DescriptionReadmeFile = "Readme";
        internal const string DescriptionHmiSettings = "HMISettings";
        internal const string DescriptionProjectImages = "Images";
        internal const string DescriptionGenerationSettings = "GenerationSettings";
        internal const string DescriptionTargetSystemInfo = "TargetSystemInfo";
        internal const string DescriptionFunctionInstances = "FunctionInstances";
        internal const string DescriptionSequenceInfo = "Bridelor Sequence";

        internal const string NameProcessValueConnections = "Process Value Connections";


        /// <summary>
        /// Only Standard, FatalFault, GateFortressFault and WarningFault have entries; any other
        /// CmzType value has no name here.
        /// </summary>
        private static Dictionary<CmzType, string> _cmzTypeNames = new Dictionary<CmzType, string>
        {
            { CmzType.Standard, "Cmz" },
            { CmzType.FatalFault, "Fatal Fault" },
            { CmzType.GateFortressFault, "Gate Fortress Fault" },
            { CmzType.WarningFault, "Warning Fault" },
        };

        /// <summary>
        /// Uses the dictionary indexer, so a type without an entry throws KeyNotFoundException. For
        /// example, CmzType.WarningFault returns "Warning Fault".
        /// </summary>
        internal static string GetName(CmzType cmzType)
        {
            return _cmzTypeNames[cmzType];
        }


    }


}
