/*
 * Alarm service contract: add alarms, remove them by Guid, read active, header and last active
 * alarms asynchronously, and set an OnUpdate change callback.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreZa.Hmi.Server.Alarms.Model;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Model.Ids;

namespace GarreZa.Hmi.Server.Alarms.Service
{
	public interface IAlarmService
	{
		Action OnUpdate { get; set; }

		Task<Alarm> HeaderAlarm { get; }

		Task<Alarm> LastActive { get; }

		Task<IList<Alarm>> GetActive();

		void Add(Alarm alarm);

		void Remove(Guid id);
	}
}
