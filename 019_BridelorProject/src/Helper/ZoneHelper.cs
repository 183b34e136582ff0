/*
 * Renumbers and removes zones in a zone list. ReOrderZones keys each zone by its ZoneMatrixIndex,
 * moving repeated indices to unused keys from the zone count upward. It then assigns indices 0 to
 * n-1 in ascending key order. Delete filters zones by id without renumbering.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using System.Collections.Generic;
using System.Linq;

namespace Bridelor.Project.Helper
{
    public static class ZoneHelper
    {
        internal static List<ZoneDto> ReOrderZones(Dictionary<ZoneId, ZoneDto> zonesLookup)
        {
            return ReOrderZones(zonesLookup.Values.ToList());
        }
        public static List<ZoneDto> ReOrderZones(List<ZoneDto> zones)
        {
            // For example, indices 5, 2 and 2 across three zones give keys 5, 2 and 3. The output
            // is then the second zone at 0, the third at 1 and the first at 2.
            var indexLookup = GetZonesByIndex(zones);
            int totalCount = indexLookup.Count;
            List<ZoneDto> reorderedZones = new List<ZoneDto>();
            int sourceIndex = 0;
            int destIndex = 0;
            while (destIndex < totalCount)
            {
                // Gaps in the keys are skipped, and the outer loop stops after emitting one zone
                // per key.
                while (!indexLookup.ContainsKey(sourceIndex))
                {
                    sourceIndex++;
                }
                var zone = indexLookup[sourceIndex] with { ZoneMatrixIndex = destIndex };
                reorderedZones.Add(zone);
                sourceIndex++;
                destIndex++;
            }

            return reorderedZones;
        }

        private static Dictionary<int, ZoneDto> GetZonesByIndex(List<ZoneDto> zones)
        {
            var dur = new Dictionary<int, ZoneDto>();
            // localIndex keeps its value across zones, so successive duplicates take increasing
            // keys. A zone whose own index was already taken by a moved duplicate is moved as
            // well.
            int localIndex = zones.Count;
            foreach (var zone in zones)
            {
                var currentIndex = zone.ZoneMatrixIndex;
                if (dur.ContainsKey(currentIndex))
                {
                    while (dur.ContainsKey(localIndex))
                    {
                        localIndex++;
                    }
                    dur.Add(localIndex, zone);
                }
                else
                {
                    dur.Add(currentIndex, zone);
                }
            }
            return dur;
        }

        internal static ZoneCollectionDto Delete(ZoneCollectionDto original, List<ZoneId> zonesToDelete)
        {
            var zonesToDeleteHash = zonesToDelete.ToHashSet();

            var newZonesList = new List<ZoneDto>();
            foreach (var zone in original.Zones)
            {
                if (!zonesToDeleteHash.Contains(zone.Id))
                {
                    newZonesList.Add(zone);
                }
            }

            // Kept zones stay in their original order and keep their indices, so gaps can remain.
            return original with { Zones = newZonesList };
        }
    }
}
