/*
 * Describes one connection of a logic diagram as a storable entity: a GUID-based id plus typed
 * values for its name, connection type, position, Bezier and end points, source and target steps
 * and their connector positions. Only Id is a Json member of its own. Every other property is a
 * thin wrapper that reads and writes through the base class's Get and Set with a static
 * PropertyKey. Each key pairs a PropertyId built from a fixed GUID with a typed value, so a
 * property's getter and setter must name the same key, and the key's type argument must match the
 * property type.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class LogicDiagramConnectionEntity : PropertyBasedEntity
{
    /// <summary>
    /// Newtonsoft uses this parameterless constructor when deserializing, so Version is set to
    /// 1.0.0 first and any members present in the JSON are assigned afterwards.
    /// </summary>
    [JsonConstructor]
    public LogicDiagramConnectionEntity()
    {
        base.Version = "1.0.0";
    }

    /// <summary>
    /// Id is the only member here marked for direct serialization; Newtonsoft does not write the
    /// JsonIgnore properties below as members of their own.
    /// </summary>
    [JsonProperty] public LogicDiagramConnectionId Id { get; set; }

    /// <summary>
    /// Exposes Id through the base class's IGuidBasedId contract, so one value serves as both the
    /// connection id and the storage id.
    /// </summary>
    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;

    [JsonIgnore]
    public string Name
    {
        get => base.Get<string>(NameKey);
        set => base.Set(NameKey, value);
    }

    [JsonIgnore]
    public DiagramConnectionType Type
    {
        get => base.Get<DiagramConnectionType>(ConnectionTypeKey);
        set => base.Set(ConnectionTypeKey, value);
    }

    /// <summary>
    /// Every coordinate is a separate double under its own key, so moving a point means setting X
    /// and Y separately.
    /// </summary>
    [JsonIgnore]
    public double DiagramPositionX
    {
        get => base.Get<double>(DiagramPositionXKey);
        set => base.Set(DiagramPositionXKey, value);
    }

    [JsonIgnore]
    public double DiagramPositionY
    {
        get => base.Get<double>(DiagramPositionYKey);
        set => base.Set(DiagramPositionYKey, value);
    }

    [JsonIgnore]
    public double DiagramBezierStartPointX
    {
        get => base.Get<double>(DiagramBezierStartPointXKey);
        set => base.Set(DiagramBezierStartPointXKey, value);
    }

    [JsonIgnore]
    public double DiagramBezierStartPointY
    {
        get => base.Get<double>(DiagramBezierStartPointYKey);
        set => base.Set(DiagramBezierStartPointYKey, value);
    }

    [JsonIgnore]
    public double DiagramBezierEndPointX
    {
        get => base.Get<double>(DiagramBezierEndPointXKey);
        set => base.Set(DiagramBezierEndPointXKey, value);
    }

    [JsonIgnore]
    public double DiagramBezierEndPointY
    {
        get => base.Get<double>(DiagramBezierEndPointYKey);
        set => base.Set(DiagramBezierEndPointYKey, value);
    }

    /// <summary>
    /// These start and end points are kept apart from the Bezier start and end points above, and
    /// all eight coordinates have independent keys.
    /// </summary>
    [JsonIgnore]
    public double DiagramStartPointX
    {
        get => base.Get<double>(DiagramStartPointXKey);
        set => base.Set(DiagramStartPointXKey, value);
    }

    [JsonIgnore]
    public double DiagramStartPointY
    {
        get => base.Get<double>(DiagramStartPointYKey);
        set => base.Set(DiagramStartPointYKey, value);
    }

    [JsonIgnore]
    public double DiagramEndPointX
    {
        get => base.Get<double>(DiagramEndPointXKey);
        set => base.Set(DiagramEndPointXKey, value);
    }

    [JsonIgnore]
    public double DiagramEndPointY
    {
        get => base.Get<double>(DiagramEndPointYKey);
        set => base.Set(DiagramEndPointYKey, value);
    }

    /// <summary>
    /// Source and Target hold step ids rather than step entities, so the connection refers to its
    /// steps by id only.
    /// </summary>
    [JsonIgnore]
    public LogicDiagramStepId Source
    {
        get => base.Get<LogicDiagramStepId>(SourceKey);
        set => base.Set(SourceKey, value);
    }

    [JsonIgnore]
    public LogicDiagramStepId Target
    {
        get => base.Get<LogicDiagramStepId>(TargetKey);
        set => base.Set(TargetKey, value);
    }

    /// <summary>
    /// Connector positions are plain strings, and nothing here checks their content.
    /// </summary>
    [JsonIgnore]
    public string SourceConnectorPosition
    {
        get => base.Get<string>(SourceConnectorPositionKey);
        set => base.Set(SourceConnectorPositionKey, value);
    }

    [JsonIgnore]
    public string TargetConnectorPosition
    {
        get => base.Get<string>(TargetConnectorPositionKey);
        set => base.Set(TargetConnectorPositionKey, value);
    }

    /// <summary>
    /// The keys are static, so every connection shares one instance of each; static initializers
    /// run before first use, so the keys exist before any getter reads them.
    /// </summary>
    private static PropertyKey ConnectionTypeKey { get; } = 
        PropertyKey.Create<DiagramConnectionType>(new PropertyId(Guid.Parse("455e1211-156f-4fc8-af07-0eb6c4e0a213")), DiagramConnectionType.Standard);

    private static PropertyKey NameKey { get; } = 
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("bcfb8098-5c54-4697-a3e7-a9d02f52c5b6")), string.Empty);

    /// <summary>
    /// The GUID is the only thing that tells one key's PropertyId apart from another's, so each key
    /// needs its own distinct GUID.
    /// </summary>
    private static PropertyKey DiagramPositionXKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("f9cfd15c-1d75-4c97-a941-34c8a719d011")), 0.0);

    private static PropertyKey DiagramPositionYKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("c5d5e28d-7262-42a6-b755-55abc99ba913")), 0.0);

    private static PropertyKey DiagramBezierStartPointXKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("6205a592-9ca1-4335-98c5-9b9d5a14b9c2")), 0.0);

    private static PropertyKey DiagramBezierStartPointYKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("a3197119-3121-44a3-a12a-0504412311ec")), 0.0);

    private static PropertyKey DiagramBezierEndPointXKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("05476fb6-addf-444d-8ff9-06d81cce322d")), 0.0);

    private static PropertyKey DiagramBezierEndPointYKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("29510b03-9e9d-4c0f-a45d-54adcff2fb7b")), 0.0);

    private static PropertyKey DiagramStartPointXKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("e521b399-ed4b-4363-b99d-385a0c77b229")), 0.0);

    private static PropertyKey DiagramStartPointYKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("7837ca77-d2f0-4aa0-9a41-679c45aadbea")), 0.0);

    private static PropertyKey DiagramEndPointXKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("efefee71-a26a-487c-8d18-c05612e487e5")), 0.0);

    private static PropertyKey DiagramEndPointYKey { get; } = 
        PropertyKey.Create<double>(new PropertyId(Guid.Parse("6cb15fb7-e19d-42a0-8c50-02bf2884d20e")), 0.0);

    private static PropertyKey SourceKey { get; } = 
        PropertyKey.Create<LogicDiagramStepId>(new PropertyId(Guid.Parse("66f79a59-4b62-495d-b2a4-44b403aa4b0c")), new LogicDiagramStepId(Guid.Empty));

    private static PropertyKey TargetKey { get; } = 
        PropertyKey.Create<LogicDiagramStepId>(new PropertyId(Guid.Parse("768d0c3e-6d53-461f-b2e1-0dcf017f1567")), new LogicDiagramStepId(Guid.Empty));

    private static PropertyKey SourceConnectorPositionKey { get; } = 
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("7c55b7e5-9ab2-4118-b355-b6f574b9cf9f")), string.Empty);

    private static PropertyKey TargetConnectorPositionKey { get; } = 
        PropertyKey.Create<string>(new PropertyId(Guid.Parse("b0a2ae1b-eb74-44ea-877b-308396bd2a01")), string.Empty);
}
