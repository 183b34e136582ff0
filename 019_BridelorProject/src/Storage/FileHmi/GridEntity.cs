/*
 * Holds one grid for JSON storage: its row and column counts, its width and height, and its
 * element entities, with Id also serving as the internal storage ID.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using System.Diagnostics.CodeAnalysis;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Storage.FileHmi
{
    [JsonObject]
    internal class GridEntity : PropertyBasedEntity
    {
        [JsonConstructor]
        public GridEntity()
        {
            Version = "1.0.0";
            // Starting with an empty list keeps Elements non-null for a new grid, and for a grid
            // read from JSON that leaves the property out.
            Elements = [];
        }

        [JsonProperty]
        public GridId Id { get; set; }

        [JsonProperty]
        public int RowCount { get; set; }

        [JsonProperty]
        public int ColumnCount { get; set; }

        [JsonProperty]
        public double Width { get; set; }

        [JsonProperty]
        public double Height { get; set; }

        [JsonProperty]
        public List<HmiElementEntity> Elements { get; set; }

        /// <inheritdoc />
        [JsonIgnore]
        public override IGuidBasedId InternalStorageId => Id;
    }
}
