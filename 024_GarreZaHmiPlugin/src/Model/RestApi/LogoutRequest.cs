/*
 * Logout call body: only the user name, which is marked as required.
 */
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Hmi.Plugin.Model.RestApi;

public class LogoutRequest
{
    [Required]
    public string Username { get; set; }
}
