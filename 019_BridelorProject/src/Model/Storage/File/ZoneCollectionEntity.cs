/*
 * Groups ZoneEntity objects under one Id, name and description as a JSON entity. It defines no
 * property keys, so every member shown is a direct JSON property.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class ZoneCollectionEntity : PropertyBasedEntity
{
  [JsonConstructor]
  public ZoneCollectionEntity()
  {
    this.Version = "1.0.0";
    this.LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
    this.Name = string.Empty;
    this.Description = string.Empty;
    // Zones starts empty, so a new entity has a list ready. Newtonsoft's default creation handling
    // reuses this list and appends the JSON items to it.
    this.Zones = new List<ZoneEntity>();
  }

  #region JSON Serialization
  [JsonProperty]
  public ZoneCollectionId Id { get; set; }
  [JsonIgnore]
  public override IGuidBasedId InternalStorageId => (IGuidBasedId)this.Id;
  [JsonProperty]
  public string LastUpdateDateAsString { get; set; } = null!;
  [JsonProperty] 
  public string Name { get; set; } = null!;
  [JsonProperty]
  public string Description { get; set; } = null!;

  [JsonProperty]
  public List<ZoneEntity> Zones { get; set; } = null!;
  #endregion

}
