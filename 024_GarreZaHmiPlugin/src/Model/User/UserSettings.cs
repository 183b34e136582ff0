namespace GarreZa.Hmi.Plugin.Model.User;

/// <summary>
/// A user as the user management API hands it out; the password is left empty there.
/// </summary>
public class UserSettings
{
    public string Username { get; set; }
    public string Password { get; set; }
    public string Email { get; set; }
    public List<UserPermission> Permissions { get; set; }
}
