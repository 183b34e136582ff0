/*
 * Collection rates whose values double at each step, from 1000 to 64000.
 */
namespace GarreZa.Hmi.Server.ProcessValue.Model
{
	public enum HistoryValueCollectionRate
	{
		Ms1000 = 1000,
		Ms2000 = 2000,
		Ms4000 = 4000,
		Ms8000 = 8000,
		Ms16000 = 16000,
		Ms32000 = 32000,
		Ms64000 = 64000
	}
}
