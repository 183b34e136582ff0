/*
 * Stores a whole logic diagram. Its id, name, description and last-update text are plain Json
 * members, while its steps, connections, comments and a layout string go through the base class's
 * keyed Get and Set. The three lists hold the part entities themselves, so a diagram carries its
 * steps, connections and comments directly rather than by id.
 */
using Bridelor.Project.Model.Ids;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class LogicDiagramEntity : PropertyBasedEntity
{
    /// <summary>
    /// The strings start empty rather than null, and Newtonsoft runs this constructor before
    /// assigning whatever the JSON contains.
    /// </summary>
    [JsonConstructor]
    public LogicDiagramEntity()
    {
        base.Version = "1.0.0";
        LastUpdateDateAsString = string.Empty;
        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonProperty] public LogicDiagramId Id { get; set; }

    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;

    /// <summary>
    /// The update time is kept as text; nothing here parses it or checks its format.
    /// </summary>
    [JsonProperty] public string LastUpdateDateAsString { get; set; }

    [JsonProperty] public string Name { get; set; }

    [JsonProperty] public string Description { get; set; }

    [JsonIgnore]
    public List<LogicDiagramStepEntity> Steps
    {
        get => base.Get<List<LogicDiagramStepEntity>>(StepsKey);
        set => base.Set(StepsKey, value);
    }

    [JsonIgnore]
    public List<LogicDiagramConnectionEntity> Connections
    {
        get => base.Get<List<LogicDiagramConnectionEntity>>(ConnectionsKey);
        set => base.Set(ConnectionsKey, value);
    }

    [JsonIgnore]
    public List<LogicDiagramCommentEntity> Comments
    {
        get => base.Get<List<LogicDiagramCommentEntity>>(CommentsKey);
        set => base.Set(CommentsKey, value);
    }

    [JsonIgnore]
    public string ComponentSpecificLayout
    {
        get => base.Get<string>(ComponentSpecificLayoutKey);
        set => base.Set(ComponentSpecificLayoutKey, value);
    }

    /// <summary>
    /// Each list key is created with its own new List, and the collections use the keyed store,
    /// unlike Name and Description.
    /// </summary>
    private static PropertyKey StepsKey { get; } = PropertyKey.Create<List<LogicDiagramStepEntity>>(new PropertyId(Guid.Parse("dec20457-f635-441d-88f8-70c1b6e8f28b")), new List<LogicDiagramStepEntity>());

    private static PropertyKey ConnectionsKey { get; } = PropertyKey.Create<List<LogicDiagramConnectionEntity>>(new PropertyId(Guid.Parse("5ce81d09-4a2c-479b-b2f4-50f2256c5128")), new List<LogicDiagramConnectionEntity>());

    private static PropertyKey CommentsKey { get; } = PropertyKey.Create<List<LogicDiagramCommentEntity>>(new PropertyId(Guid.Parse("696b0055-7447-4e47-8eda-5cd8cb535d07")), new List<LogicDiagramCommentEntity>());

    private static PropertyKey ComponentSpecificLayoutKey { get; } = PropertyKey.Create<string>(new PropertyId(Guid.Parse("fbc538fa-9802-4a93-af2e-be2e1c33822f")), string.Empty);
}
