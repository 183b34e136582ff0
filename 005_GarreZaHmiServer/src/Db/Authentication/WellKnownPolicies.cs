/*
 * Authorization policy names and role names kept as string constants, so registration and checks
 * share one spelling.
 */
using Microsoft.AspNetCore.Authorization;

namespace GarreZa.Hmi.Server.Db.Authentication
{
	// Constants are automatically "static"
	public static class WellKnownPolicies
	{
		/// <summary>
		/// nameof turns each constant's value into its own member name, so SystemManage holds
		/// "SystemManage".
		/// </summary>
		public const string SystemManage = nameof(SystemManage);
		public const string WriteProcessValue = nameof(WriteProcessValue);
		public const string ReadProcessValue = nameof(ReadProcessValue);
		public const string WriteHistoryValue = nameof(WriteHistoryValue);
		public const string ReadHistoryValue = nameof(ReadHistoryValue);
		public const string WriteSettings = nameof(WriteSettings);
		public const string ReadSettings = nameof(ReadSettings);
	}

	public static class VelreNiaAuthorizationRole
	{
		/// <summary>
		/// Holds "Admin", the role name.
		/// </summary>
		public const string Admin = nameof(Admin);
	}
}
