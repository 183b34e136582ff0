/*
 * Assembly-internal contract for reading the audit trail asynchronously, clearing chosen entries
 * and reloading the trail.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Hmi.Server.Alarms.Model.Ids;
using GarreZa.Hmi.Server.AuditTrail.Model;

namespace GarreZa.Hmi.Server.AuditTrail.Service
{
	internal interface IAuditTrailService
	{
		Task<AuditTrailClass> GetAsync();
		void ClearEntries(IList<AuditTrailEntry> entries);
		void Reload();
	}
}
