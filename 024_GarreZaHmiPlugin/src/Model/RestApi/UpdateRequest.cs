/*
 * Body for updating a user: only Password is nullable and unvalidated, while the other four
 * properties carry the Required annotation.
 */
using System.ComponentModel.DataAnnotations;
using GarreZa.Hmi.Plugin.Model.User;

namespace GarreZa.Hmi.Plugin.Model.RestApi;
public class UpdateRequest
{
    [Required]
    public string OldUsername { get; set; }
    [Required]
    public string NewUsername { get; set; }

    public string? Password { get; set; }
    [Required]
    public string Email { get; set; }
    [Required]
    public List<UserPermission> Permissions { get; set; }
}
