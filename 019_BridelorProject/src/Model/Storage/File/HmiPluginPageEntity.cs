using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// This is the plugin page, that holds the code and then gets the UI and ViewModels at runtime.
/// </summary>
[JsonObject]
public class HmiPluginPageEntity : PropertyBasedEntity
{
	/// <summary>
	/// The constructor for the <see cref="HmiPluginPageEntity"/> class.
	/// </summary>
	public HmiPluginPageEntity()
	{
		// This runs before Newtonsoft.Json reads members, so Name stays empty rather than null
		// when the file omits it.
		Version = "1.0.0";
		Name = string.Empty;
	}
	/// <inheritdoc/>
	public override IGuidBasedId InternalStorageId => Id;
	/// <summary>
	/// The id of the plugin page.
	/// </summary>
	[JsonProperty] public HmiPluginPageId Id { get; init; }
	/// <summary>
	/// The name of the entity.
	/// </summary>
	[JsonProperty] public string Name { get; init; }
    
    /// <summary>
    /// This is the code that will be stored with this page and updated from the UI.
    /// </summary>
    [JsonIgnore] public string Code
    {
        // The code text is kept in the property bag under CodeKey, not as its own JSON member;
        // changing the Guid in CodeKey leaves code saved under the old key unread.
        get => Get<string>(CodeKey);
        set => Set(CodeKey, value);
    }
    
    /// <summary>
    /// The key that hold the app's code.
    /// </summary>
    private static PropertyKey CodeKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("008cc901-a271-48b9-a7b1-2b4b5a6ab029")), string.Empty );
    
    }
