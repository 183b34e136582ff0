using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// This the HMI Settings entity. This holds the stuff that can be changed at the runtime.
/// </summary>
[JsonObject]
public class HmiSettingsEntity : PropertyBasedEntity
{
    /// <summary>
    /// The constructor for the <see cref="HmiSettingsEntity"/> class.
    /// </summary>
    [JsonConstructor]
    public HmiSettingsEntity()
    {
        // This runs before Newtonsoft.Json fills members, so Name and Description stay empty
        // rather than null when the file leaves them out.
        Version = "1.0.0";
        Name = string.Empty;
        Description = string.Empty;
    }

    /// <inheritdoc/>
    public override IGuidBasedId InternalStorageId => Id;

    /// <summary>
    /// This id of the hmi settings entity.
    /// </summary>
    [JsonProperty] public HmiSettingsId Id { get; set; }
    
    /// <summary>
    /// The name of the hmi settings.
    /// </summary>
    [JsonProperty] public string Name { get; set; }
    
    /// <summary>
    /// The description of the hmi settings.
    /// </summary>
    [JsonProperty] public string Description { get; set; }
    
    /// <summary>
    /// Should the global sequence step reset be shown in the navigation bar.
    /// </summary>
    [JsonIgnore] public bool ShowGlobalSequenceStepReset
    {
        get => Get<bool>(ShowGlobalSequenceStepResetKey);
        set => Set(ShowGlobalSequenceStepResetKey, value);
    }
    
    /// <summary>
    /// The key is created with true as its value argument. The Guid identifies the stored setting,
    /// so changing it leaves values saved under the old Guid unread.
    /// </summary>
    private static PropertyKey ShowGlobalSequenceStepResetKey = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("fef25ac7-17ed-4df5-be55-9ac5a2855e03")), true);
    

}
