/*
 * Tree node for project groups. Each HmiGroupEntity holds child groups of the same type in
 * SubGroupInfos, so a hierarchy can nest to any depth. Cmz, parameter and zone entities refer back
 * to a group through its VelreNiaGroupId.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using GarreZa.Hmi.Common.BridelorProject.Group;
using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Model.VelreNiaProject.Entities
{
    public class HmiGroupEntity : PropertyBasedEntity
    {
        public HmiGroupEntity()
        {
            Version = "1.0.0";
            // This is the only list in these entities that the constructor fills. Walking
            // SubGroupInfos therefore needs no null check, unless the list is later replaced.
            SubGroupInfos = new List<HmiGroupEntity>();
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => (IGuidBasedId)Id;

        [JsonProperty]
        public VelreNiaGroupId Id { get; set; }

        [JsonProperty]
        public string Name { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        //Differentiate if it is a cmz or a parameter or a zone
        public HmiGroupInfoType GroupInfoType { get; set; }

        public List<HmiGroupEntity> SubGroupInfos { get; set; }
    }
}
