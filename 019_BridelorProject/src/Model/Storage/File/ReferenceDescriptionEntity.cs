/*
 * Describes one reference. Its id, name, description, target type and free-text target info are
 * ordinary JSON members, while product version and product id go through the inherited Get and
 * Set, with keys whose defaults are an empty string and Guid.Empty.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class ReferenceDescriptionEntity : PropertyBasedEntity
{
    private static PropertyKey ProductVersionKey = PropertyKey.Create<string>(new PropertyId(Guid.Parse("192d2df6-4132-4163-b128-54e767590dc6")), string.Empty);
    private static PropertyKey ProductIdKey = PropertyKey.Create<Guid>(new PropertyId(Guid.Parse("7f28b381-5001-45a8-a42d-0e1738c40fac")), Guid.Empty);

    [JsonConstructor]
    public ReferenceDescriptionEntity()
    {
        Version = "1.0.0";

        Name = string.Empty;
        Description = string.Empty;

        // Of the extra members, only the target info gets a starting value; ReferenceTargetType
        // keeps its type's default until it is set or read from JSON.
        ReferenceTargetInfo = string.Empty;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public ReferenceDescriptionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public ReferenceTargetType ReferenceTargetType { get; set; }

    [JsonProperty]
    public string ReferenceTargetInfo { get; set; }

    [JsonIgnore]
    public string ProductVersion
    {
        get => Get<string>(ProductVersionKey);
        set => Set(ProductVersionKey, value);
    }

    [JsonIgnore]
    public Guid ProductId
    {
        get => Get<Guid>(ProductIdKey);
        set => Set(ProductIdKey, value);
    }
}
