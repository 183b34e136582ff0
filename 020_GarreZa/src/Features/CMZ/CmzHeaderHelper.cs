/*
 * Picks the header text and its description for a cmz list from two lookup tables keyed by cmz
 * type, choosing the table by the parent item type. A parent type other than HwZoneInfo or
 * PlantInfo, or a cmz type missing from the chosen table, gives the general view header.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.CMZ
{
    /// <summary>
    /// Provides the header and description of a cmz list depending on the cmz type and the type of its parent.
    /// </summary>
    internal static class CmzHeaderHelper
    {
        /// <summary>
        /// Gets the header and description for the given cmz type and parent type.
        /// </summary>
        public static (string Header, string Description) Get(CmzType cmzType, ProjectItemTypeId parentTypeId)
        {
            // HwZoneInfo parents use the zone-level texts. GetValueOrDefault returns DefaultHeader
            // for any CmzType other than the three keys in HwZoneHeaderMap.
            if (parentTypeId == Bridelor.Project.Model.WellKnownIds.WellKnownProjectItemTypes.HwZoneInfo)
            {
                return HwZoneHeaderMap.GetValueOrDefault(cmzType, DefaultHeader);
            }

            // PlantInfo parents get the plant-level resource strings for the same three types,
            // with the same fallback.
            if (parentTypeId == Bridelor.Project.Model.WellKnownIds.WellKnownProjectItemTypes.PlantInfo)
            {
                return PlantHeaderMap.GetValueOrDefault(cmzType, DefaultHeader);
            }

            // Reached for every other parent type, whatever the cmzType.
            return DefaultHeader;
        }

        private static readonly Dictionary<CmzType, (string Header, string Description)> HwZoneHeaderMap = new Dictionary<CmzType, (string Header, string Description)>
        {
            { CmzType.FatalFault, (CmzResource.CmzFatalFault_Header, CmzResource.CmzFatalFault_HeaderDescription) },
            { CmzType.GateFortressFault, (CmzResource.CmzGateFortressFault_Header, CmzResource.CmzGateFortressFault_HeaderDescription) },
            { CmzType.WarningFault, (CmzResource.CmzWarningFault_Header, CmzResource.CmzWarningFault_HeaderDescription) }
        };

        private static readonly Dictionary<CmzType, (string Header, string Description)> PlantHeaderMap = new Dictionary<CmzType, (string Header, string Description)>
        {
            { CmzType.FatalFault, (CmzResource.CmzPlantFatalFault_Header, CmzResource.CmzPlantFatalFault_HeaderDescription) },
            { CmzType.GateFortressFault, (CmzResource.CmzPlantGateFortressFault_Header, CmzResource.CmzPlantGateFortressFault_HeaderDescription) },
            { CmzType.WarningFault, (CmzResource.CmzPlantWarningFault_Header, CmzResource.CmzPlantWarningFault_HeaderDescription) }
        };

        /// <summary>
        /// The resource getters run once, when the static fields are initialized, not on each call
        /// to Get. The texts therefore follow the culture in effect at that moment.
        /// </summary>
        private static readonly (string Header, string Description) DefaultHeader = (CmzResource.CmzView_Header, CmzResource.CmzView_HeaderDescription);
    }
}
