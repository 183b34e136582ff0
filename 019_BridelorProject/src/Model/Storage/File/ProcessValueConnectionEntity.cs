/*
 * Holds one process value connection for file storage. The Id is an ordinary JSON member, while
 * name, description, connection type and target id are read and written through the inherited Get
 * and Set using static property keys. Each key pairs a fixed property id with a typed default
 * value, and the constructor fills in the version and empty text before Newtonsoft applies any
 * JSON values.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class ProcessValueConnectionEntity : PropertyBasedEntity
{
    private static PropertyKey NameKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("5c14ca6b-96d6-4755-8cb1-8142524c4ba2")), string.Empty);
    private static PropertyKey DescriptionKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("cf4f5e2c-e81d-4019-89a6-fb7cc2c0b2fb")), string.Empty);
    private static PropertyKey ConnectionTypeKey = PropertyKey.Create<ProcessValueConnectionType>(new PropertyId(Guid.Parse("43eaa8d2-59cf-42d5-8263-b46e85d5670e")), ProcessValueConnectionType.None);
    /// <summary>
    /// The default target id comes from Guid.NewGuid, which runs once when the static fields
    /// initialize, so every instance in one process shares that same default.
    /// </summary>
    private static PropertyKey TargetIdKey = PropertyKey.Create<ProcessValueConnectionTargetId>(new PropertyId(Guid.Parse("3d1ee3b8-e0e0-41fe-ab5a-7ddfc843a0ef")), new ProcessValueConnectionTargetId(Guid.NewGuid()));

    [JsonConstructor]
    public ProcessValueConnectionEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    /// <summary>
    /// Written to JSON directly and returned as InternalStorageId, so this id is the connection's
    /// storage identity.
    /// </summary>
    [JsonProperty]
    public ProcessValueConnectionId Id { get; set; }

    [JsonIgnore]
    public string Name
    {
        get => Get<string>(NameKey);
        set => Set(NameKey, value);
    }

    [JsonIgnore]
    public string Description
    {
        get => Get<string>(DescriptionKey);
        set => Set(DescriptionKey, value);
    }

    [JsonIgnore]
    public ProcessValueConnectionType ConnectionType
    {
        get => Get<ProcessValueConnectionType>(ConnectionTypeKey);
        set => Set(ConnectionTypeKey, value);
    }

    [JsonIgnore]
    public ProcessValueConnectionTargetId TargetId
    {
        get => Get<ProcessValueConnectionTargetId>(TargetIdKey);
        set => Set(TargetIdKey, value);
    }
}
