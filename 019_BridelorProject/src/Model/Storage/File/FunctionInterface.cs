/*
 * A minimal interface record holding an Id, Name and Description. The constructor sets Version to
 * "1.0.0" and gives both strings non-null starting values.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;


namespace Bridelor.Project.Model.Storage.File;

[JsonObject]
public class FunctionInterface : PropertyBasedEntity
{

    public FunctionInterface()
    {
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
 
    }

    /// <summary>
    /// Storage identity is the interface Id.
    /// </summary>
    public override IGuidBasedId InternalStorageId => Id; 

    [JsonProperty]
    public FunctionInterfaceId Id { get; set; }

     
    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }
   
}
