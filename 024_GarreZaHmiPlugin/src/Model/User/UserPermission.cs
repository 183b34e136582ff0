namespace GarreZa.Hmi.Plugin.Model.User;

/// <summary>
/// One permission a user can hold; the known ones are listed in <see cref="WellKnownPermissions" />.
/// </summary>
public class UserPermission
{
    public UserPermissionId Id { get; set; }
    public string PolicyKey { get; set; }
    public string DisplayText { get; set; }
    public string Description { get; set; }
}
