using GarreZa.Hmi.Plugin.Model.User;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace GarreZa.Hmi.Server.Db.Authentication
{
    /// <summary>A user of the HMI; its permissions are claims of type "Permission".</summary>
    public class ApplicationUser : IdentityUser
    {
    }

    /// <summary>The users, their passwords and claims, kept by ASP.NET Core Identity.</summary>
    public class HmiIdentityDbContext : IdentityDbContext<ApplicationUser>
    {
        public HmiIdentityDbContext(DbContextOptions<HmiIdentityDbContext> options) : base(options)
        {
        }
    }

    /// <summary>The claim value of each permission, as WellKnownPermissions writes it ("Permission.SystemManage").</summary>
    public static class WellKnownPermissionClaims
    {
        public static readonly string SystemManaging = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeySystemManage);
        public static readonly string ReadSettings = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyReadSettings);
        public static readonly string WriteSettings = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyWriteSettings);
        public static readonly string ReadHistoryValue = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyReadHistoryValue);
        public static readonly string WriteHistoryValue = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyWriteHistoryValue);
        public static readonly string ReadProcessValue = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyReadProcessValue);
        public static readonly string WriteProcessValue = WellKnownPermissions.ToClaimValue(WellKnownPermissions.KeyWriteProcessValue);
    }
}
