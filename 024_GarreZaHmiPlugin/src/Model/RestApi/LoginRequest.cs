/*
 * Login call body; both user name and password are marked as required.
 */
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Hmi.Plugin.Model.RestApi;

public class LoginRequest
{
    [Required]
    public string Username { get; set; }
    [Required]
    public string Password { get; set; }
}
