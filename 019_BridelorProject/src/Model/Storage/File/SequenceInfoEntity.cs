/*
 * Stores the settings of one sequence for file storage. Id, last-update stamp, name and
 * description are ordinary JSON members. Everything else is kept in the inherited property store
 * under static keys that bind a fixed property id to a typed default: the ids of linked
 * collections and the diagram, note ids, flags and two integer settings. The constructor sets the
 * version, the current time in round-trip text and empty strings; Newtonsoft calls it before
 * applying JSON values, so these values remain only for members the JSON lacks.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class SequenceInfoEntity : PropertyBasedEntity
{
    /// <summary>
    /// Note ids default to the empty list given to this key; unlike the collection entities, the
    /// constructor assigns no list of its own.
    /// </summary>
    private static PropertyKey NoteIdsKey = PropertyKey.Create<List<NotesId>>(new PropertyId(Guid.Parse("ec3b1248-d324-454a-bd6e-a3f8ce713d19")), new());

    /// <summary>
    /// Each of these collection and diagram id keys uses an id wrapping Guid.Empty as its default,
    /// and the pattern runs through GroupCollectionIdKey.
    /// </summary>
    private static PropertyKey CmzCollectionIdKey = PropertyKey.Create<CmzCollectionId>(new PropertyId(Guid.Parse("1429187b-7e53-41ce-80de-1056f1dcb6b3")), new(Guid.Empty));
    private static PropertyKey ParameterCollectionIdKey = PropertyKey.Create<ParameterCollectionId>(new PropertyId(Guid.Parse("d2febe83-23c2-4737-a6ab-0842d47df8b4")), new(Guid.Empty));
    private static PropertyKey ParameterListCollectionIdKey = PropertyKey.Create<ParameterListCollectionId>(new PropertyId(Guid.Parse("1b6d7e8e-841e-4529-9386-3fea3657ceda")), new(Guid.Empty));
    private static PropertyKey ZoneOperandCollectionIdKey = PropertyKey.Create<ZoneOperandCollectionId>(new PropertyId(Guid.Parse("289c7f1c-e241-42a8-9d9e-4811b34ed5fe")), new(Guid.Empty));
    private static PropertyKey StepCollectionIdKey = PropertyKey.Create<StepCollectionId>(new PropertyId(Guid.Parse("055b8594-ca59-4290-ac4e-bc5b61851037")), new StepCollectionId(Guid.Empty));
    private static PropertyKey LogicDiagramIdKey = PropertyKey.Create<LogicDiagramId>(new PropertyId(Guid.Parse("29cdd65a-5e57-4f39-9848-fa11321934a0")), new(Guid.Empty));
    private static PropertyKey FunctionInstanceCollectionIdKey = PropertyKey.Create<FunctionInstanceCollectionId>(new PropertyId(Guid.Parse("1d1a9b89-2ef7-44fa-8c9b-50e87ace2183")), new FunctionInstanceCollectionId(Guid.Empty));
    private static PropertyKey FunctionCompositionInstanceCollectionIdKey = PropertyKey.Create<FunctionCompositionInstanceCollectionId>(new PropertyId(Guid.Parse("94b8111d-3159-4a45-ab28-4dede1cddaec")), new FunctionCompositionInstanceCollectionId(Guid.Empty));
    private static PropertyKey InterlockCollectionIdKey = PropertyKey.Create<ZoneInterlockCollectionId>(new PropertyId(Guid.Parse("33d2d457-216a-430e-bba0-966a0459c1ed")), new(Guid.Empty));
    private static PropertyKey ZoneCollectionIdKey = PropertyKey.Create<ZoneCollectionId>(new PropertyId(Guid.Parse("dff5d1a2-4204-451d-90e8-d04e11c28c09")), new(Guid.Empty));
    private static PropertyKey GroupCollectionIdKey = PropertyKey.Create<GroupInfoCollectionId>(new PropertyId(Guid.Parse("73fcb514-60ef-4beb-acd3-f4cb7a97b914")), new(Guid.Empty));

    /// <summary>
    /// Flags default to false, and the two integer settings below default to 0.
    /// </summary>
    private static PropertyKey InterlockStoredKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("51304d3a-4853-4241-960b-720a77fbf25b")), false);
    private static PropertyKey StepTimeMonitoringPersistentKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("34f3bdca-f240-430c-81a9-c5b45690fb50")), false);

    private static PropertyKey IsExcludedKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("329ae9cb-e877-4eff-aa32-8ec5abdfde5a")), false);
    private static PropertyKey MonitoringBufferLengthKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("0a520db9-5970-4542-bf99-a249b66906ae")), 0);
    private static PropertyKey SaveInterlockMessagesKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("ab8423b0-6350-4fc0-907e-5600ca089fb3")), false);
    private static PropertyKey StepTimeMonitoringDigitsKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("c204b1f4-d4ca-454b-aa71-9df83b9e62cf")), 0);

    [JsonConstructor]
    public SequenceInfoEntity()
    {
        Version = "1.0.0";

        // The round-trip format "O" keeps fractional seconds and the UTC offset, so the text
        // parses back into the same DateTimeOffset.
        LastUpdateDateAsString = DateTimeOffset.Now.ToString("O");
        
        Name = string.Empty;
        Description = string.Empty;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    /// <summary>
    /// The sequence id is also returned as InternalStorageId.
    /// </summary>
    [JsonProperty]
    public SequenceId Id { get; set; }

    /// <summary>
    /// Stored as a string, so the JSON holds exactly the round-trip text set in the constructor or
    /// assigned later.
    /// </summary>
    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }
    
    /// <summary>
    /// Newtonsoft does not write this or the other JsonIgnore properties as separate members; their
    /// values live in the inherited store under the matching key.
    /// </summary>
    [JsonIgnore]
    public List<NotesId> NoteIds
    {
        get => Get<List<NotesId>>(NoteIdsKey);
        set => Set(NoteIdsKey, value);
    }

    /// <summary>
    /// Each getter names the same type that its key was created with, here CmzCollectionId; keep
    /// the two in step when changing a property's type.
    /// </summary>
    [JsonIgnore]
    public CmzCollectionId CmzCollectionId
    {
        get => Get<CmzCollectionId>(CmzCollectionIdKey);
        set => Set(CmzCollectionIdKey, value);
    }

    [JsonIgnore]
    public ParameterCollectionId ParameterCollectionId
    {
        get => Get<ParameterCollectionId>(ParameterCollectionIdKey);
        set => Set(ParameterCollectionIdKey, value);
    }

    [JsonIgnore]
    public ParameterListCollectionId ParameterListCollectionId
    {
        get => Get<ParameterListCollectionId>(ParameterListCollectionIdKey);
        set => Set(ParameterListCollectionIdKey, value);
    }

    [JsonIgnore]
    public ZoneOperandCollectionId ZoneOperandCollectionId
    {
        get => Get<ZoneOperandCollectionId>(ZoneOperandCollectionIdKey);
        set => Set(ZoneOperandCollectionIdKey, value);
    }

    [JsonIgnore]
    public StepCollectionId StepCollectionId
    {
        get => Get<StepCollectionId>(StepCollectionIdKey);
        set => Set(StepCollectionIdKey, value);
    }

    /// <summary>
    /// This links a single diagram rather than a collection, yet it uses the same Guid.Empty
    /// default as its neighbours.
    /// </summary>
    [JsonIgnore]
    public LogicDiagramId LogicDiagramId
    {
        get => Get<LogicDiagramId>(LogicDiagramIdKey);
        set => Set(LogicDiagramIdKey, value);
    }

    [JsonIgnore]
    public FunctionInstanceCollectionId FunctionInstanceCollectionId
    {
        get => Get<FunctionInstanceCollectionId>(FunctionInstanceCollectionIdKey);
        set => Set(FunctionInstanceCollectionIdKey, value);
    }

    [JsonIgnore]
    public FunctionCompositionInstanceCollectionId FunctionCompositionInstanceCollectionId
    {
        get => Get<FunctionCompositionInstanceCollectionId>(FunctionCompositionInstanceCollectionIdKey);
        set => Set(FunctionCompositionInstanceCollectionIdKey, value);
    }

    /// <summary>
    /// Reads through InterlockCollectionIdKey, whose name drops the Zone prefix of the type it
    /// holds.
    /// </summary>
    [JsonIgnore]
    public ZoneInterlockCollectionId InterlockCollectionId
    {
        get => Get<ZoneInterlockCollectionId>(InterlockCollectionIdKey);
        set => Set(InterlockCollectionIdKey, value);
    }

    [JsonIgnore]
    public ZoneCollectionId ZoneCollectionId
    {
        get => Get<ZoneCollectionId>(ZoneCollectionIdKey);
        set => Set(ZoneCollectionIdKey, value);
    }

    /// <summary>
    /// GroupCollectionId holds a GroupInfoCollectionId; the property name leaves out Info.
    /// </summary>
    [JsonIgnore]
    public GroupInfoCollectionId GroupCollectionId
    {
        get => Get<GroupInfoCollectionId>(GroupCollectionIdKey);
        set => Set(GroupCollectionIdKey, value);
    }

    [JsonIgnore]
    public bool InterlockStored
    {
        get => Get<bool>(InterlockStoredKey);
        set => Set(InterlockStoredKey, value);
    }

    [JsonIgnore]
    public bool StepTimeMonitoringPersistent
    {
        get => Get<bool>(StepTimeMonitoringPersistentKey);
        set => Set(StepTimeMonitoringPersistentKey, value);
    }

    [JsonIgnore]
    public bool IsExcluded
    {
        get => Get<bool>(IsExcludedKey);
        set => Set(IsExcludedKey, value);
    }

    /// <summary>
    /// An int whose key default is 0; Set is called with the value as given, with no range check.
    /// </summary>
    [JsonIgnore]
    public int MonitoringBufferLength
    {
        get => Get<int>(MonitoringBufferLengthKey);
        set => Set(MonitoringBufferLengthKey, value);
    }

    /// <summary>
    /// SaveInterlockMessages uses its own key, separate from InterlockStored, so setting one flag
    /// leaves the other unchanged.
    /// </summary>
    [JsonIgnore]
    public bool SaveInterlockMessages
    {
        get => Get<bool>(SaveInterlockMessagesKey);
        set => Set(SaveInterlockMessagesKey, value);
    }

    /// <summary>
    /// Also an int that defaults to 0 and is stored without validation, like
    /// MonitoringBufferLength.
    /// </summary>
    [JsonIgnore]
    public int StepTimeMonitoringDigits
    {
        get => Get<int>(StepTimeMonitoringDigitsKey);
        set => Set(StepTimeMonitoringDigitsKey, value);
    }
}
