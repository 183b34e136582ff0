/*
 * Fixed catalogue of seven permissions. Each has a policy key string, a fixed Guid id and a
 * UserPermission that combines both with display text and a description from PermissionResource. A
 * private dictionary indexes the permissions by id and backs the enumeration, the lookup and the
 * existence check, while ToClaimValue builds claim values from the keys.
 */
namespace GarreZa.Hmi.Plugin.Model.User;

public class WellKnownPermissions
{
    public const string ClaimType = "Permission";
    public const string KeySystemManage = "SystemManage";
    public const string KeyWriteProcessValue = "WriteProcessValue";
    public const string KeyReadProcessValue = "ReadProcessValue";
    public const string KeyWriteHistoryValue = "WriteHistoryValue";
    public const string KeyReadHistoryValue = "ReadHistoryValue";
    public const string KeyWriteSettings = "WriteSettings";
    public const string KeyReadSettings = "ReadSettings";

    /// <summary>
    /// Ids are fixed Guid literals, so each one is the same across runs and processes.
    /// </summary>
    public static UserPermissionId IdSystemManage { get; } = new UserPermissionId(Guid.Parse("4efeada6-2391-4fd0-b63e-11d971221a60"));
    public static UserPermissionId IdWriteProcessValue { get; } = new UserPermissionId(Guid.Parse("d78e188d-d6e1-4d7c-8b74-06a61847abf1"));
    public static UserPermissionId IdReadProcessValue { get; } = new UserPermissionId(Guid.Parse("b4f81ccc-5810-4a76-8ccd-98a2dd17bf68"));
    public static UserPermissionId IdWriteHistoryValue { get; } = new UserPermissionId(Guid.Parse("72fdd39e-bdc8-4d67-86a9-85d06b867aec"));
    public static UserPermissionId IdReadHistoryValue { get; } = new UserPermissionId(Guid.Parse("2e6c16df-2a13-45ea-8837-cb01da240abc"));
    public static UserPermissionId IdWriteSettings { get; } = new UserPermissionId(Guid.Parse("3cc746fb-fa21-42ce-91e0-23cc4e44ee6d"));
    public static UserPermissionId IdReadSettings { get; } = new UserPermissionId(Guid.Parse("79c6b11f-b9f1-4b9e-b138-c0ba76f7d095"));

    /// <summary>
    /// Static initializers run in textual order, so each permission must come after the Id property
    /// it reads; placed above it, the permission would read that id before the id is assigned.
    /// </summary>
    public static UserPermission SystemManage { get; } = new UserPermission
    {
        Id = IdSystemManage,
        PolicyKey = KeySystemManage,
        DisplayText = PermissionResource.DisplayTextSystemManage,
        Description = PermissionResource.DescriptionSystemManage
    };

    public static UserPermission WriteProcessValue { get; } = new UserPermission
    {
        Id = IdWriteProcessValue,
        PolicyKey = KeyWriteProcessValue,
        DisplayText = PermissionResource.DisplayTextWriteProcessValue,
        Description = PermissionResource.DescriptionWriteProcessValue
    };

    public static UserPermission ReadProcessValue { get; } = new UserPermission
    {
        Id = IdReadProcessValue,
        PolicyKey = KeyReadProcessValue,
        DisplayText = PermissionResource.DisplayTextReadProcessValue,
        Description = PermissionResource.DescriptionReadProcessValue
    };

    public static UserPermission WriteHistoryValue { get; } = new UserPermission
    {
        Id = IdWriteHistoryValue,
        PolicyKey = KeyWriteHistoryValue,
        DisplayText = PermissionResource.DisplayTextWriteHistoryValue,
        Description = PermissionResource.DescriptionWriteHistoryValue
    };

    public static UserPermission ReadHistoryValue { get; } = new UserPermission
    {
        Id = IdReadHistoryValue,
        PolicyKey = KeyReadHistoryValue,
        DisplayText = PermissionResource.DisplayTextReadHistoryValue,
        Description = PermissionResource.DescriptionReadHistoryValue
    };

    public static UserPermission WriteSettings { get; } = new UserPermission
    {
        Id = IdWriteSettings,
        PolicyKey = KeyWriteSettings,
        DisplayText = PermissionResource.DisplayTextWriteSettings,
        Description = PermissionResource.DescriptionWriteSettings
    };

    public static UserPermission ReadSettings { get; } = new UserPermission
    {
        Id = IdReadSettings,
        PolicyKey = KeyReadSettings,
        DisplayText = PermissionResource.DisplayTextReadSettings,
        Description = PermissionResource.DescriptionReadSettings
    };

    /// <summary>
    /// Must stay below all seven permission properties, because declared earlier its initializer
    /// would store unset values. A new permission needs an entry here, or KnownPermissions, Get and
    /// Exists will not see it.
    /// </summary>
    private static Dictionary<UserPermissionId, UserPermission> KnownPermissionsLookup = new()
    {
        { IdSystemManage, SystemManage },
        { IdWriteProcessValue, WriteProcessValue },
        { IdReadProcessValue, ReadProcessValue },
        { IdWriteHistoryValue, WriteHistoryValue },
        { IdReadHistoryValue, ReadHistoryValue },
        { IdWriteSettings, WriteSettings },
        { IdReadSettings, ReadSettings },
    };

    /// <summary>
    /// Copies the values into a new array on every read, so callers cannot change the dictionary
    /// through the result.
    /// </summary>
    public static IEnumerable<UserPermission> KnownPermissions => KnownPermissionsLookup.Values.ToArray();

    /// <summary>
    /// Uses the indexer, so an unknown id throws KeyNotFoundException; call Exists first when the
    /// id may be unknown. Unlike the rest of the class, Get and Exists are instance methods.
    /// </summary>
    public UserPermission Get(UserPermissionId id)
    {
        return KnownPermissionsLookup[id];
    }

    public bool Exists(UserPermissionId id) => KnownPermissionsLookup.ContainsKey(id);

    /// <summary>
    /// Prefixes the key, e.g. KeyWriteSettings gives "Permission.WriteSettings".
    /// </summary>
    internal static string ToClaimValue(string permissionKey) => $"Permission.{permissionKey}";
}
