using System.ComponentModel.DataAnnotations;
using GarreZa.Hmi.Plugin.Model.User;

namespace GarreZa.Hmi.Plugin.Model.RestApi;

/// <summary>
/// A new user with the permissions it should hold, shaped like <see cref="UpdateRequest" />.
/// </summary>
public class RegisterRequest
{
    [Required]
    public string Username { get; set; }
    [Required]
    public string Password { get; set; }
    [Required]
    public string Email { get; set; }
    [Required]
    public List<UserPermission> Permissions { get; set; }
}
