using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// This is the HMI user entity.
/// </summary>
[JsonObject]
public class HmiUserEntity : PropertyBasedEntity
{
    /// <summary>
    /// This is the hmi user entity representing a user with permissions, groups etc.
    /// </summary>
    public HmiUserEntity()
    {
        // This runs before Newtonsoft.Json reads members, so Name stays empty rather than null
        // when the file omits it; an explicit null in the file still sets null.
        Version = "1.0.0";
        Name = string.Empty;
    }
    /// <inheritdoc/>
    public override IGuidBasedId InternalStorageId => Id;
    /// <summary>
    /// The HMI user id, the id of the user and not the username. The id is immutable.
    /// </summary>
    [JsonProperty] public HmiUserId Id { get; set; }
    /// <summary>
    /// The name of the entity.
    /// </summary>
    [JsonProperty] public string Name { get; set; }
    #region Properties

    /// <summary>
    /// The description of the user.
    /// </summary>
    [JsonIgnore] public string Description
    {
        // Everything from here to the end of the region is kept in the property bag under the keys
        // below rather than as JSON members.
        get => Get<string>(DescriptionKey);
        set => Set(DescriptionKey, value);
    }

    /// <summary>
    /// The first name of the user.
    /// </summary>
    [JsonIgnore] public string FirstName
    {
        get => Get<string>(FirstNameKey);
        set => Set(FirstNameKey, value);
    }

    /// <summary>
    /// The last name of the user.
    /// </summary>
    [JsonIgnore] public string LastName
    {
        get => Get<string>(LastNameKey);
        set => Set(LastNameKey, value);
    }

    /// <summary>
    /// The username of the user.
    /// </summary>
    [JsonIgnore] public string Username
    {
        // Username is separate from Id, which InternalStorageId returns, so changing the username
        // leaves the storage id unchanged.
        get => Get<string>(UsernameKey);
        set => Set(UsernameKey, value);
    }
    /// <summary>
    /// The password of the user.
    /// </summary>
    [JsonIgnore] public string Password
    {
        get => Get<string>(PasswordKey);
        set => Set(PasswordKey, value);
    }
    /// <summary>
    /// The permissions loaded into the user.
    /// </summary>
    [JsonIgnore] public List<UserPermissionId> Permissions
    {
        // Permissions are held as a list of ids; duplicates are not removed here.
        get => Get<List<UserPermissionId>>(PermissionsKey);
        set => Set(PermissionsKey, value);
    }
    
    
    
    /// <summary>
    /// The description key.
    /// </summary>
    private static PropertyKey DescriptionKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("3b3504df-dc39-4a6e-949f-7a7f0af8d211")),  string.Empty );
    /// <summary>
    /// The firstname.
    /// </summary>
    private static PropertyKey FirstNameKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("e93a3239-8551-44f4-b153-e08030f4332a")),  string.Empty );
    /// <summary>
    /// The last name property.
    /// </summary>
    private static PropertyKey LastNameKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("49afa106-01aa-4f81-9db6-a7df65b1c146")),  string.Empty );
    /// <summary>
    /// The username property.
    /// </summary>
    private static PropertyKey UsernameKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("05c9ac2b-9f11-4437-8af5-fcccae83d358")),  string.Empty );
    /// <summary>
    /// The password property.
    /// </summary>
    private static PropertyKey PasswordKey = PropertyKey.Create<string>( new PropertyId(Guid.Parse("e93f6b88-21d0-4413-998e-1494ac4911f9")),  string.Empty );
    /// <summary>
    /// The permissions the user has.
    /// </summary>
    private static PropertyKey PermissionsKey = PropertyKey.Create<List<UserPermissionId>>(new PropertyId(Guid.Parse("8160ab99-d689-411c-91f2-411e471c676a")), new List<UserPermissionId>());

    #endregion
}
