using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of an HMI user (HmiUserDto), as the user views bind it.
/// </summary>
public class HmiUserEntry
{
    public HmiUserId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
    public List<UserPermissionId> Permissions { get; set; } = new();
}
