/*
 * Groups function templates under one id, name and description, with a FunctionType held under a
 * property key whose given value is FunctionType.Standard. The constructor stamps
 * LastUpdateTimeStampAsString with the construction time and starts an empty template list.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
internal class FunctionTemplateCollectionEntity : PropertyBasedEntity
{
    #region Keys

    private static PropertyKey TypeKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("20b06c89-7470-4d4c-9fc2-98f46073cdd0")), FunctionType.Standard);

    #endregion

    #region Constructors

    [JsonConstructor]
    public FunctionTemplateCollectionEntity()
    {
        Version = "1.0.0";
        // The "O" format keeps the offset and fractional seconds, so the text parses back to the
        // same instant; loaded JSON overwrites it.
        LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O");
        Name = string.Empty;
        Description = string.Empty;
        Templates = new List<FunctionTemplateEntity>();
    }

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public FunctionTemplateCollectionId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public List<FunctionTemplateEntity> Templates { get; set; }

    [JsonIgnore]
    public FunctionType Type
    {
        get => Get<FunctionType>(TypeKey);
        set => Set(TypeKey, value);
    }

    #endregion
}
