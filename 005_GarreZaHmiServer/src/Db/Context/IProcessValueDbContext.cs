/*
 * Internal database contract for per-group history tables: create a table, insert data, and read
 * timestamped float value rows.
 */
using System;
using System.Collections.Generic;

namespace GarreZa.Hmi.Server.Db.Context
{
	internal interface IProcessValueDbContext
	{
		void ExecuteCreateHistoryTable(int groupId, List<Guid> tableColumns);

		void ExecuteInsertData(int groupId, List<Guid> tableColumns, string insertData);

		List<(DateTimeOffset DateTimeOffset, float[] Values)> GetProcessValues(int groupId, List<Guid> tableColumns);
	}
}
