using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// Reprezentuje perzistentní entitu pro vztah mezi krokem a jeho pozicí v logickém diagramu.
/// </summary>
[JsonObject]
public class StepDiagramRelationEntity : PropertyBasedEntity
{
    /// <summary>
    /// Vytváří novou instanci <see cref="StepDiagramRelationEntity"/>.
    /// </summary>
    [JsonConstructor]
    public StepDiagramRelationEntity()
    {
        // Format version for new relations; the StepId and DiagramStepId stay unset until assigned
        // or loaded, so InternalStorageId casts whatever StepId holds at that moment.
        base.Version = "1.0.0";
    }

    /// <inheritdoc />
    [JsonIgnore] 
    public override IGuidBasedId InternalStorageId => (IGuidBasedId)this.StepId;

    /// <summary>
    /// Unikátní identifikátor kroku.
    /// </summary>
    [JsonProperty]
    public StepId StepId { get; set; }
    
    /// <summary>
    /// Unikátní identifikátor kroku v logickém diagramu.
    /// </summary>
    [JsonProperty]
    public LogicDiagramStepId DiagramStepId { get; set; }
}
