/*
 * Stores one struct: its id, name and description, plus its list of variable declarations under a
 * property key.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// No constructor is declared, so Name and Description stay null until they are set or read from
/// JSON, and Variables comes only from the property store.
/// </summary>
[JsonObject]
public class FunctionStructEntity : PropertyBasedEntity
{
    #region Static

    private static PropertyKey VariablesKey { get; } = PropertyKey.Create(new PropertyId(Guid.Parse("cb7927e0-ee9c-4294-9e05-9c2bf6705660")), new List<VariableDeclarationEntity>());

    #endregion

    #region Properties

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public FunctionStructId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonIgnore]
    public List<VariableDeclarationEntity> Variables
    {
        get => Get<List<VariableDeclarationEntity>>(VariablesKey);
        set => Set(VariablesKey, value);
    }

    #endregion
}
