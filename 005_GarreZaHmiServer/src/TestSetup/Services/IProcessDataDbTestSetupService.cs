/*
 * Declares helpers that build database test content for a set of Guid ids. They return a table
 * string, a given number of inserts, a combined setup wrapped in OperationResult, and rows of
 * timestamp and float values.
 */
using Calsavex.Shared.Types.Result;

namespace GarreZa.Hmi.Server.TestSetup.Services;

public interface IProcessDataDbTestSetupService
{
    Task<string> CreateTestTable(IEnumerable<Guid> ids);

    Task<string> CreateTestInserts(int count, IEnumerable<Guid> ids);

    Task<OperationResult<string>> CreateProcessValueTableSetup(int countEntries, IEnumerable<Guid> ids);
    
    List<(DateTimeOffset TimeStamp, float[] Values)> GetProcessValues(IEnumerable<Guid> ids);
}
