/*
 * Starts collecting history values asynchronously for the given list of value group settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreZa.Hmi.Server.ProcessValue.Model;

namespace GarreZa.Hmi.Server.ProcessValue.Services
{
	public interface IHistoryProcessValueCollector
	{
		Task Start(List<HistoryValueGroupSettings> collectionSettings);
	}
}
