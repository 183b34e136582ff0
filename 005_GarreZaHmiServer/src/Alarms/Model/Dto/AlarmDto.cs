/*
 * Immutable storage record for an alarm that adds Name and ErrorNo to the fields of the display
 * model.
 */
using System;
using Calsavex.Shared.Dto;
using GarreZa.Hmi.Server.Alarms.Model.Ids;

namespace GarreZa.Hmi.Server.Alarms.Model.Dto
{
	public record AlarmDto : IStorageDto
	{
		public AlarmId Id { get; init; }
		/// <summary>
		/// Explicit implementation that exposes the typed AlarmId as IGuidBasedId through IDto; the
		/// struct is boxed on each access.
		/// </summary>
		Calsavex.Shared.Id.IGuidBasedId IDto.Id => Id;

		public string Name { get; init; }

		public string Title { get; init; }

		public string Message { get; init; }

		public int ErrorNo { get; init; }

		public Severity Severity { get; init; }

		public DateTimeOffset Created { get; init; }

		public AlarmType AlarmType { get; init; }
	}
}
