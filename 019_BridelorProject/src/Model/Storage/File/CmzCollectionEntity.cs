using System.Collections.Generic;
using Newtonsoft.Json;
using Calsavex.Shared;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Storage.File;
[JsonObject]
public class CmzCollectionEntity : PropertyBasedEntity
{
	[JsonConstructor]
	public CmzCollectionEntity()
	{
		// New collections, and files lacking a version entry, are treated as version 1.0.0.
		Version = "1.0.0";
		LastUpdateDateAsString = string.Empty;
		Name = string.Empty;
		Description = string.Empty;
		// Starting with an empty list means a file without a Cmzs entry still loads to an empty
		// collection rather than null, unless the file sets it to null explicitly.
		Cmzs = [];
	}

	/// <summary>
	/// Excluded from JSON because it only exposes Id under the base type; serializing it would
	/// write the identifier twice.
	/// </summary>
	[JsonIgnore]
	public override Calsavex.Shared.Id.IGuidBasedId InternalStorageId
		=> Id;

	/// <summary>
	/// Gets or sets the collection ID.
	/// </summary>
	[JsonProperty]
	public CmzCollectionId Id { get; set; }
	
	/// <summary>
	/// Gets or sets the last update date as a string.
	/// </summary>
	[JsonProperty]
	public string LastUpdateDateAsString { get; set; }
	
	/// <summary>
	/// Gets or sets the name.
	/// </summary>
	[JsonProperty]
	public string Name { get; set; }
	
	/// <summary>
	/// Gets or sets the description.
	/// </summary>
	[JsonProperty]
	public string Description { get; set; }

	/// <summary>
	/// Gets or sets the cmz type.
	/// </summary>
	[JsonProperty]
	public CmzType CmzType { get; set; }
	
	/// <summary>
	/// Gets or sets the list of cmzs.
	/// </summary>
	[JsonProperty]
	public List<CmzEntity> Cmzs { get; set; }
}
