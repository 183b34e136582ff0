/*
 * Severity levels whose numeric values rise with seriousness.
 */
namespace GarreZa.Hmi.Server.Alarms.Model
{
	public enum Severity
	{
		None = 0,
		Info = 1000,
		Warning = 2000,
		Error = 3000,
		Fatal = 5000,
	}
}
