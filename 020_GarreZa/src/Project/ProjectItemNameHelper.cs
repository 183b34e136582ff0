/*
 * Maps CMZ kinds and project item types to display texts read from the ProjectNameResource
 * strings, and exposes fixed, non-localized name and description texts for well-known items. Both
 * lookup tables are static dictionaries filled once, when the class is first used, so each
 * resource text follows the UI culture active at that moment and does not change later. Callers
 * should check HasDefaultDescription before GetDefaultDescription, because indexing a missing key
 * throws KeyNotFoundException. GetName has no such check, so a CmzType outside the four mapped
 * values throws.
 */
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

using GarreZa.Project.Model.ProjectItems;

using System.Collections.Generic;

namespace GarreZa.Project
{
    internal static class ProjectItemNameHelper
    {
        /// <summary>
        /// Reads _cmzTypeNames directly; for example, CmzType.FatalFault yields the text of the
        /// CmzTypeFatalFault resource.
        /// </summary>
        internal static string GetName(CmzType cmzType)
        {
            return _cmzTypeNames[cmzType];
        }


        /// <summary>
        /// True only for the twenty item types listed in _defaultDescriptions. This lets callers
        /// avoid the exception that GetDefaultDescription raises for any other type.
        /// </summary>
        internal static bool HasDefaultDescription(ProjectItemTypeId typeId)
        {
            return _defaultDescriptions.ContainsKey(typeId);
        }


        internal static string GetDefaultDescription(ProjectItemTypeId typeId)
        {
            return _defaultDescriptions[typeId];
        }


        /// <summary>
        /// The PlcOpenCompliantName values are fixed literals, unlike the dictionary texts below,
        /// which come from the resource file.
        /// </summary>
        internal static string PlcOpenCompliantNameParameter { get; } = "Parameter";

        internal static string PlcOpenCompliantNameDriver { get; } = "Driver";

        internal static string PlcOpenCompliantNameLocalization { get; } = "Localization";

        internal static string PlcOpenCompliantNameParameterLists { get; } = "Parameterlists";

        internal static string PlcOpenCompliantNameMxic { get; } = "MXIC";

        internal static string PlcOpenCompliantNameSystemLayer { get; } = "SystemLayer";

        internal static string PlcOpenCompliantNameZones { get; } = "Zones";

        internal static string PlcOpenCompliantNameReadmeFile { get; } = "Readme";

        internal static string PlcOpenCompliantNameSteps { get; } = "Steps";


        /// <summary>
        /// These DefaultDescription literals repeat the PlcOpenCompliantName texts one for one and
        /// are also not localized.
        /// </summary>
        internal static string DefaultDescriptionParameter { get; } = "Parameter";

        internal static string DefaultDescriptionDriver { get; } = "Driver";

        internal static string DefaultDescriptionLocalization { get; } = "Localization";

        internal static string DefaultDescriptionParameterLists { get; } = "Parameterlists";

        internal static string DefaultDescriptionMxic { get; } = "MXIC";

        internal static string DefaultDescriptionSystemLayer { get; } = "SystemLayer";

        internal static string DefaultDescriptionZones { get; } = "Zones";

        internal static string DefaultDescriptionSteps { get; } = "Steps";

        internal static string DefaultDescriptionReadmeFile { get; } = "Readme";

        /// <summary>
        /// Holds the only four CmzType values that GetName can resolve. Each text is read once,
        /// during static initialization.
        /// </summary>
        private static Dictionary<CmzType, string> _cmzTypeNames = new()
        {
            { CmzType.Standard, ProjectNameResource.CmzTypeStandard },
            { CmzType.FatalFault, ProjectNameResource.CmzTypeFatalFault },
            { CmzType.GateFortressFault, ProjectNameResource.CmzTypeGateFortressFault },
            { CmzType.WarningFault, ProjectNameResource.CmzTypeWarningFault },
        };

        /// <summary>
        /// The four function collection types map to resources without a Description suffix.
        /// FunctionInstanceCollection and FunctionInstance use the DriverInstance texts.
        /// </summary>
        private static Dictionary<ProjectItemTypeId, string> _defaultDescriptions = new()
        {
            { WellKnownProjectItemTypes.ParameterCollection, ProjectNameResource.ParameterCollectionDescription },
            { WellKnownProjectItemTypes.ParameterListCollection, ProjectNameResource.ParameterListCollectionDescription },
            { WellKnownProjectItemTypes.LicenseInformation, ProjectNameResource.LicenseInformationDescription },
            { WellKnownProjectItemTypes.HmiInfo, ProjectNameResource.HmiInfoDescription },
            { WellKnownProjectItemTypes.Notes, ProjectNameResource.NotesDescription },
            { WellKnownProjectItemTypes.GroupCollection, ProjectNameResource.GroupDescription },
            { WellKnownProjectItemTypes.CmzCollection, ProjectNameResource.CmzCollectionDescription },
            { WellKnownProjectItemTypes.LogicDiagram, ProjectNameResource.LogicDiagramDescription },
            { WellKnownProjectItemTypes.ZoneCollection, ProjectNameResource.ZoneCollectionDescription },
            { WellKnownProjectItemTypes.ZoneOperandCollection, ProjectNameResource.ZoneOperandCollectionDescription },
            { WellKnownProjectItemTypes.Interlocks, ProjectNameResource.InterlocksDescription },
            { WellKnownProjectItemTypes.LocalizationCollection, ProjectNameResource.LocalizationCollectionDescription },
            { WellKnownProjectItemTypes.TargetSystemInfo, ProjectNameResource.TargetSystemInfoDescription },
            { WellKnownProjectItemTypes.FunctionInstanceCollection, ProjectNameResource.DriverInstanceCollectionDescription },
            { WellKnownProjectItemTypes.FunctionInstance, ProjectNameResource.DriverInstanceDescription },
            { WellKnownProjectItemTypes.GenerationSettings, ProjectNameResource.GenerationSettingsDescription },
            { WellKnownProjectItemTypes.FunctionTemplateCollection, ProjectNameResource.FunctionTemplates },
            { WellKnownProjectItemTypes.FunctionInterfaceCollection, ProjectNameResource.FunctionInterfaces },
            { WellKnownProjectItemTypes.FunctionStructCollection, ProjectNameResource.FunctionStructs },
            { WellKnownProjectItemTypes.FunctionCompositionCollection, ProjectNameResource.FunctionCompositions }
        };
    }
}
