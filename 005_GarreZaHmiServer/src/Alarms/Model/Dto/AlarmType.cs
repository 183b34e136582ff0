/*
 * Alarm kinds; None is zero, the default for unset values.
 */
namespace GarreZa.Hmi.Server.Alarms.Model.Dto
{
	public enum AlarmType
	{
		None = 0,
		Standard = 1000,
		UniqueEntry = 2000,
	}
}
