/*
 * Persisted definition of one zone, stored in ZoneCollectionEntity.Zones. It holds HMI display and
 * button settings, pair-check and lamp numbers, system-zone markers, visibility, and a link to a
 * group by VelreNiaGroupId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    [JsonObject]
    public class HmiZoneEntity : PropertyBasedEntity
    {
        public HmiZoneEntity()
        {
            Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaZoneId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// GroupName is a plain string stored alongside the Group id at the end of the class.
        /// Nothing here keeps the two consistent.
        /// </summary>
        [JsonProperty]
        public string GroupName { get; set; }

        [JsonProperty]
        public string HmiDisplayText { get; set; }

        [JsonProperty]
        public bool HmiButton { get; set; }

        [JsonProperty]
        public string HmiButtonText { get; set; }

        [JsonProperty]
        public bool PairCheck { get; set; }

        /// <summary>
        /// PairCheckGroup, Lamp and LampPair are stored as plain ints, with no range checks in this
        /// class.
        /// </summary>
        [JsonProperty]
        public int PairCheckGroup { get; set; }

        [JsonProperty]
        public int Lamp { get; set; }

        [JsonProperty]
        public int LampPair { get; set; }

        [JsonProperty]
        public bool IsSystemZone { get; set; }

        [JsonProperty]
        public int ZoneValueIndex { get; set; }

        /// <summary>
        /// SystemZoneType and ZoneType are plain ints. This class defines no allowed values for
        /// them.
        /// </summary>
        [JsonProperty]
        public int SystemZoneType { get; set; }

        [JsonProperty]
        public bool Visible { get; set; }

        [JsonProperty]
        public int ZoneType { get; set; }

        [JsonProperty]
        public VelreNiaGroupId Group { get; set; }

    }
}
