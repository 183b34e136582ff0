/*
 * Holds one notes item as a Newtonsoft JSON file DTO; every member is a plain JSON property, and
 * InternalStorageId hands the NotesId to the PropertyBasedEntity base.
 */
using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// File storage DTO for NotesModel.
/// </summary>
[JsonObject]
public class NotesEntity : PropertyBasedEntity
{
    /// <summary>
    /// Unlike ParameterCollectionEntity, LastUpdateDateAsString starts empty rather than at the
    /// current time, while Content stays null and NotesType at its enum zero value unless the JSON
    /// supplies them.
    /// </summary>
    [JsonConstructor]
    public NotesEntity()
    {
        Version = "1.0.0";

        LastUpdateDateAsString = string.Empty;
        Name = string.Empty;
        Description = string.Empty;
    }

    [JsonIgnore]
    public override IGuidBasedId InternalStorageId => Id;

    [JsonProperty]
    public NotesId Id { get; set; }

    [JsonProperty]
    public string LastUpdateDateAsString { get; set; }

    [JsonProperty]
    public string Name { get; set; }

    [JsonProperty]
    public string Description { get; set; }

    [JsonProperty]
    public NotesContentType NotesType { get; set; }

    [JsonProperty]
    public string Content { get; set; }
}
