/*
 * History value query contract returning an OperationResult that wraps responses for a time range
 * and any number of value infos.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.Connectivity.Common;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Server.ProcessValue.Model;

namespace GarreZa.Hmi.Server.ProcessValue.Services
{
	public interface IHistoryProcessValueService
	{
		/// <summary>
		/// The internal member can only be called or implemented inside this assembly.
		/// </summary>
		internal Task<OperationResult<List<HistoryProcessValueResponse>>> GetValues(
			DateTimeOffset from,
			DateTimeOffset to,
			params IProcessValueInfo[] valueInfos);
	}
}
