/*
 * Describes a single function template. Identity, descriptive text, source code, connection points
 * and its group id are JSON members, while the three interface flags, the FunctionType, the
 * interface id list and the connection relations are kept under property keys. The flags are given
 * false and the type Standard as key values. The constructor starts the strings empty and
 * ConnectionPoints as an empty list.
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
public class FunctionTemplateEntity : PropertyBasedEntity
{
    #region Keys

    /// <summary>
    /// Three independent bool keys, each created with false, so a template can set any combination
    /// of them.
    /// </summary>
    private static PropertyKey UseGlobalIfKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("17de8399-f8b6-4019-92f9-a6b0c0e678cd")), false);
    private static PropertyKey UseHwzIfKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("1f887037-c6f3-45b5-951b-bf544059058c")), false);
    private static PropertyKey UseSequenceIfKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("57ae9cf6-1a3b-4c89-8786-57fd48308ee9")), false);
    private static PropertyKey TypeKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("f6c9c433-be2d-4a58-9911-bf02abc896ab")), FunctionType.Standard);
    private static PropertyKey InterfaceIdKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("ac9686c9-130e-403f-9811-53f038624365")), new List<FunctionInterfaceId>());
    private static PropertyKey RelationsKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("fb9e498a-bd0b-41b8-9f6a-c0a175dbd608")), new List<FunctionConnectionRelationEntity>());

    #endregion

    #region Constructors

    /// <summary>
    /// Only the strings and ConnectionPoints get defaults here; BridelorCertified starts false and
    /// Group starts at its type's default until JSON supplies them.
    /// </summary>
    [JsonConstructor]
    public FunctionTemplateEntity()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
        SourceCode = string.Empty;
        ConnectionPoints = new List<FunctionConnectionPointDefinitionEntity>();
    }

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public FunctionTemplateId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public string SourceCode { get; set; }

    [JsonProperty]
    public bool BridelorCertified { get; set; }

    [JsonIgnore]
    public bool UseGlobalIf
    {
        get => Get<bool>(UseGlobalIfKey);
        set => Set(UseGlobalIfKey, value);
    }

    [JsonIgnore]
    public bool UseHwzIf
    {
        get => Get<bool>(UseHwzIfKey);
        set => Set(UseHwzIfKey, value);
    }

    [JsonIgnore]
    public bool UseSequenceIf
    {
        get => Get<bool>(UseSequenceIfKey);
        set => Set(UseSequenceIfKey, value);
    }

    [JsonIgnore]
    public FunctionType Type
    {
        get => Get<FunctionType>(TypeKey);
        set => Set(TypeKey, value);
    }

    [JsonProperty]
    public List<FunctionConnectionPointDefinitionEntity> ConnectionPoints { get; set; }

    /// <summary>
    /// Group is typed like GroupInfoEntity.Id, so it names a group by id rather than holding the
    /// group object.
    /// </summary>
    [JsonProperty]
    public GroupInfoId Group { get; set; }

    /// <summary>
    /// References interfaces by FunctionInterfaceId values, not by entity objects.
    /// </summary>
    [JsonIgnore]
    public List<FunctionInterfaceId> InterfaceIds
    {
        get => Get<List<FunctionInterfaceId>>(InterfaceIdKey);
        set => Set(InterfaceIdKey, value);
    }

    [JsonIgnore]
    public List<FunctionConnectionRelationEntity> Relations
    {
        get => Get<List<FunctionConnectionRelationEntity>>(RelationsKey);
        set => Set(RelationsKey, value);
    }

    #endregion
}
