/*
 * Defines one function interface and its list of connection point definitions. Id, Name and
 * Description are JSON properties. ConnectionPoints is read from and written to the inherited
 * property store under a fixed key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using System;

using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class FunctionInterfaceEntity : PropertyBasedEntity
{
    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id; 


    [JsonProperty]
    public FunctionInterfaceId Id { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    /// <summary>
    /// Each element is a FunctionConnectionPointDefinitionEntity. By default the list is empty,
    /// given by the key.
    /// </summary>
    [JsonIgnore]
    public List<FunctionConnectionPointDefinitionEntity> ConnectionPoints
    {
        get => Get<List<FunctionConnectionPointDefinitionEntity>>(ConnectionPointsKey);
        set => Set(ConnectionPointsKey, value);
    }
    
    private static PropertyKey ConnectionPointsKey = PropertyKey.Create(
        new PropertyId(Guid.Parse("4cd0796b-f2c2-458a-9fa3-321dbf11d0e2")), new List<FunctionConnectionPointDefinitionEntity>());

}
