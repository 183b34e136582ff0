/*
 * Display model for one alarm, keyed by a plain Guid rather than AlarmDto's AlarmId; AlarmType is
 * init-only, so it is fixed once set.
 */
using System;
using GarreZa.Hmi.Server.Alarms.Model.Dto;
using GarreZa.Hmi.Server.Alarms.Model.Ids;

namespace GarreZa.Hmi.Server.Alarms.Model
{
	public class Alarm
	{
		public Guid Id { get; set; }

		public string Title { get; set; }

		public DateTimeOffset Created { get; set; }

		public string Message { get; set; }

		public Severity Severity { get; set; }
		
		public AlarmType AlarmType { get; init; }

		public string NavigateUrl { get; set; }
	}
}
