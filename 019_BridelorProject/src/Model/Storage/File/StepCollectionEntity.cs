using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// Reprezentuje perzistentní entitu pro kolekci kroků (StepCollection) v projektu.
/// </summary>
[JsonObject]
public class StepCollectionEntity : PropertyBasedEntity
{
    /// <summary>
    /// Vytváří novou instanci <see cref="StepCollectionEntity"/>.
    /// </summary>
    [JsonConstructor]
    public StepCollectionEntity()
    {
        // Every new instance starts at format version 1.0.0; with Newtonsoft.Json, a version
        // present in the JSON replaces this value during loading, since this constructor runs
        // first.
        base.Version = "1.0.0";
        // Round-trip "O" format keeps the offset and sub-second ticks, so the time parses back
        // exactly; loading overwrites it when the JSON has the property.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        // Text and lists start empty rather than null, so a record saved before any edit still
        // writes empty values and lists can be appended to at once.
        Name = string.Empty;
        Description = string.Empty;
        Steps = new List<StepEntity>();
        DiagramRelations = new List<StepDiagramRelationEntity>();
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => (IGuidBasedId)this.Id;
    
    /// <summary>
    /// Unikátní identifikátor kolekce kroků.
    /// </summary>
    [JsonProperty]
    public Bridelor.Project.Model.Ids.StepCollectionId Id { get; set; }
    
    /// <summary>
    /// Datum poslední aktualizace ve formátu ISO 8601.
    /// </summary>
    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }
    
    /// <summary>
    /// Název kolekce kroků.
    /// </summary>
    [JsonProperty]
    public string Name { get; set; }
    
    /// <summary>
    /// Popis kolekce kroků.
    /// </summary>
    [JsonProperty]
    public string Description { get; set; }
    
    /// <summary>
    /// Seznam kroků patřících do kolekce.
    /// </summary>
    [JsonProperty]
    public List<StepEntity> Steps { get; set; }
    
    /// <summary>
    /// Vztahy mezi kroky a jejich pozicemi v logickém diagramu.
    /// </summary>
    [JsonProperty]
    public List<StepDiagramRelationEntity> DiagramRelations { get; set; }
}
