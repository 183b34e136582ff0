using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;
/// <summary>
/// The image description collection.
/// </summary>
[JsonObject]
public class ImageDescriptionCollectionEntity : PropertyBasedEntity
{
	/// <summary>
	/// The image description constructor.
	/// </summary>
	[JsonConstructor]
	public ImageDescriptionCollectionEntity()
	{
		// Newtonsoft.Json runs this first, so Name and Description stay empty and
		// ImageDescriptions stays an empty list when the file omits them.
		Version = "1.0.0";
		Name = string.Empty;
		Description = string.Empty;
		// With Newtonsoft.Json's default handling, items read from the file are added into this
		// existing list.
		ImageDescriptions = new List<ImageDescriptionEntity>();
    }

	/// <inheritdoc/>
	[JsonIgnore] public override IGuidBasedId InternalStorageId => Id;

    /// <summary>
	/// The id of the image description.
	/// </summary>
	[JsonProperty] public ImageDescriptionCollectionId Id { get; set; }

    /// <summary>
	/// The name of the image description.
	/// </summary>
	[JsonProperty] public string Name { get; set; }

    /// <summary>
	/// The description of the image description.
	/// </summary>
	[JsonProperty] public string Description { get; set; }

    /// <summary>
	/// The collection of image descriptions.
	/// </summary>
	[JsonProperty] public List<ImageDescriptionEntity> ImageDescriptions { get; init; }

}
