/*
 * Defines the built-in user list: one administrator entry with a fixed id and the system-manage
 * permission.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model.Ids;
using GarreZa.Hmi.Common.Authentication;
using WellKnownPermissions = GarreZa.Hmi.Plugin.Model.User.WellKnownPermissions;
using GarreZa.Features.Hmi.Common.Model;

namespace GarreZa.Features.Hmi.Users.Model;

internal static class WellKnownUsers
{
    /// <summary>
    /// A fixed Guid gives the administrator the same id on every run, so stored entries can be
    /// matched against it.
    /// </summary>
    public static HmiUserId AdminUserId = new(new Guid("68f9ab62-f2dc-437b-bcde-f8f36d72e581"));
    /// <summary>
    /// A single static, mutable list instance that all callers share; any change to it or to its
    /// entry is seen everywhere.
    /// </summary>
    public static List<HmiUserEntry> DefaultUsers = new()
    {
        new HmiUserEntry
        {
            Id = AdminUserId,
            Name = "Admin",
            FirstName = "Bridelor",
            LastName = "Admin",
            Description = "System Manager",
            Username = "admin",
            Password = "<admin-password>",
            Permissions = new List<UserPermissionId>
            {
                new UserPermissionId(WellKnownPermissions.IdSystemManage.Guid)
            }
        }
    };
}
