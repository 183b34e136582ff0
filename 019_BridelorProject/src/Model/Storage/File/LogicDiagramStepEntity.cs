/*
 * Describes one step of a logic diagram as a Newtonsoft JSON file DTO built on
 * PropertyBasedEntity. Id, Name and Description are plain JSON members. The other values are read
 * and written through the base class's Get and Set under static PropertyKey fields, each pairing a
 * fixed GUID-based PropertyId with a typed value argument. HmiDisplayText is the only key-backed
 * value also marked JsonProperty; geometry, position, size, lane, step ids, step type and IsEoc
 * are JsonIgnore, so Newtonsoft writes no member of their own for them.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for LogicDiagramStepModel.
/// </summary>
[JsonObject]
public class LogicDiagramStepEntity : PropertyBasedEntity
{
    /// <summary>
    /// Newtonsoft calls this parameterless constructor first and then assigns JSON values over
    /// these defaults, so they survive only for members absent from the JSON. Version belongs to
    /// the base class and is set to 1.0.0 on every instance before any JSON value is applied.
    /// </summary>
    [JsonConstructor]
    public LogicDiagramStepEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;
        HmiDisplayText = string.Empty;
    }

    /// <summary>
    /// Exposes the typed Id through the IGuidBasedId member the base declares, so storage code can
    /// key entities without knowing LogicDiagramStepId.
    /// </summary>
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public LogicDiagramStepId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    #region Properties

    private static PropertyKey HmiDisplayTextKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("5615b371-98a6-41fd-b1fa-c9985d5c72c8")), string.Empty);
    [JsonProperty]
    public string HmiDisplayText { get => Get<string>(HmiDisplayTextKey); set => Set(HmiDisplayTextKey, value); }

    private static PropertyKey GeometryKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("a3b4c73d-9beb-4c01-aac3-8acf4a69ffd9")), string.Empty);
    [JsonIgnore]
    public string Geometry { get => Get<string>(GeometryKey); set => Set(GeometryKey, value); }

    private static PropertyKey DiagramPositionXKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("a5868413-9542-4949-9d7e-b35059fd4da4")), 0.0);
    [JsonIgnore]
    public double DiagramPositionX { get => Get<double>(DiagramPositionXKey); set => Set(DiagramPositionXKey, value); }

    private static PropertyKey DiagramPositionYKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("2a65a9a3-26f2-48df-b980-4c3ae8e8c8ec")), 0.0);
    [JsonIgnore]
    public double DiagramPositionY { get => Get<double>(DiagramPositionYKey); set => Set(DiagramPositionYKey, value); }

    private static PropertyKey SizeXKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("6113d03f-4654-4726-ac10-0c086fee0fd5")), 0.0);
    [JsonIgnore]
    public double SizeX { get => Get<double>(SizeXKey); set => Set(SizeXKey, value); }

    private static PropertyKey SizeYKey = PropertyKey.Create<double>(new PropertyId(Guid.Parse("7805d32c-3ac8-4b87-a775-80aa9f93d9d3")), 0.0);
    [JsonIgnore]
    public double SizeY { get => Get<double>(SizeYKey); set => Set(SizeYKey, value); }

    private static PropertyKey LaneKey = PropertyKey.Create<int>(new PropertyId(Guid.Parse("805c9b0b-053a-472c-b008-d837dd4f7594")), 0);
    [JsonIgnore]
    public int Lane { get => Get<int>(LaneKey); set => Set(LaneKey, value); }

    /// <summary>
    /// The Guid.NewGuid() argument runs once, when the static key is initialized, so within one
    /// process every step shares this same StepId value argument. MappedStepIdKey below is built
    /// the same way under its own PropertyId.
    /// </summary>
    private static PropertyKey StepIdKey = PropertyKey.Create<StepId>(new PropertyId(Guid.Parse("1547c45c-1d27-4e57-bb20-703a557363c1")), new StepId(Guid.NewGuid()));
    [JsonIgnore]
    public StepId StepId { get => Get<StepId>(StepIdKey); set => Set(StepIdKey, value); }

    private static PropertyKey MappedStepIdKey = PropertyKey.Create<StepId>(new PropertyId(Guid.Parse("28216bf5-f6a5-4045-9eab-5809d062a50e")), new StepId(Guid.NewGuid()));
    [JsonIgnore]
    public StepId MappedStepId { get => Get<StepId>(MappedStepIdKey); set => Set(MappedStepIdKey, value); }

    private static PropertyKey StepTypeKey = PropertyKey.Create<StepType>(new PropertyId(Guid.Parse("d464b14f-a4b3-47bf-8aa9-6d98aedd5ed2")), StepType.Step);
    [JsonIgnore]
    public StepType StepType { get => Get<StepType>(StepTypeKey); set => Set(StepTypeKey, value); }

    private static PropertyKey IsEocKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("a9686ae5-730a-479e-95fa-8794fab89c20")), false);
    [JsonIgnore]
    public bool IsEoc { get => Get<bool>(IsEocKey); set => Set(IsEocKey, value); }

    #endregion Properties
}
