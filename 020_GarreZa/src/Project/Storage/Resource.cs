/*
 * Defines two versioned storage records, a resource and a resource collection, that are serialized
 * with Json.NET and keyed by their own typed ids.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Project.Storage
{
    internal class Resource : PropertyBasedEntity
    {
        public Resource()
        {
            this.Version = "1.0.0";
        }

        /// <summary>
        /// Ignored in JSON because it only returns Id, which is already serialized; without the
        /// attribute the same id would be written twice.
        /// </summary>
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => this.Id;

        public ResourceId Id { get; set; }

        public string LastUpdateDateAsString { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    internal class ResourceCollection : PropertyBasedEntity
    {
        public ResourceCollection()
        {
            this.Version = "1.0.0";
        }

        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => this.Id;

        public ResourceCollectionId Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
