/*
 * Describes one zone for storage: its identity and texts, HMI display and button settings,
 * pair-check and lamp numbers, and system-zone flags.
 */
using Calsavex.Shared.Dto;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Server.VelreNia.Model.Ids;

namespace GarreZa.Hmi.Server.VelreNia.Model.Dtos
{
    public record ZoneDto : IStorageDto
    {
        public ZoneId Id { get; init; }
        /// <summary>
        /// Returns the typed ZoneId, so generic storage code sees a GUID-based id while this record
        /// keeps the strong type.
        /// </summary>
        Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;
        public string Name { get; init; }
        public string Description { get; init; }
        /// <summary>
        /// Only GroupName has a setter; every other property is init-only, so this is the only
        /// value that can change after construction.
        /// </summary>
        public string GroupName { get; set; }
        public string HmiDisplayText { get; init; }
        public bool HmiButton { get; init; }
        public string HmiButtonText { get; init; }
        public bool PairCheck { get; init; }
        public int PairCheckGroup { get; init; }
        public int Lamp { get; init; }
        public int LampPair { get; init; }
        public bool IsSystemZone { get; init; }
        public int ZoneValueIndex { get; init; }
        public int SystemZoneType { get; init; }
        public bool Visible { get; init; }
        public int ZoneType { get; init; }
    }
}
