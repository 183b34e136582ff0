/*
 * Answers history queries from the tables that HistoryProcessValueCollector fills. For each group
 * the collector reports, it finds which requested values are columns of that group. It reads the
 * group's rows, keeps those inside the time range, and emits one response per requested value per
 * row, skipping NaN samples.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using GarreZa.Hmi.Server.Db.Context;
using GarreZa.Hmi.Server.ProcessValue.Model;

namespace GarreZa.Hmi.Server.ProcessValue.Services
{
    /// <summary>
    /// Reads the recorded samples of values from the history tables of the groups that record them;
    /// a value no group records has no samples.
    /// </summary>
    internal class HistoryProcessValueService : IHistoryProcessValueService
    {
        /// <summary>
        /// This is the issue id attached when reading fails.
        /// </summary>
        private static readonly IssueId ReadIssueId = new(Guid.Parse("6d0f5b0e-3f43-4a0e-9d7e-2f5b8b1e7c21"));

        private readonly IProcessValueDbContext _dbContext;
        private readonly HistoryProcessValueCollector _collector;

        public HistoryProcessValueService(IProcessValueDbContext dbContext, HistoryProcessValueCollector collector)
        {
            _dbContext = dbContext;
            _collector = collector;
        }

        Task<OperationResult<List<HistoryProcessValueResponse>>> IHistoryProcessValueService.GetValues(DateTimeOffset from, DateTimeOffset to, params IProcessValueInfo[] valueInfos)
        {
            var responses = new List<HistoryProcessValueResponse>();
            try
            {
                // Before the collector's Start has run, Groups is empty and the result is an empty
                // list.
                foreach (var group in _collector.Groups)
                {
                    // The columns are rebuilt in the same order the collector used when it created
                    // the table.
                    var columns = group.ValueInfos.Select(info => info.Id.Guid).ToList();
                    // These are the column indexes of the requested values, with unknown values
                    // and duplicates removed. For example, columns [A,B,C] and the request [C,A,C]
                    // give [2,0].
                    var wanted = valueInfos.Select(info => columns.IndexOf(info.Id.Guid)).Where(index => index >= 0).Distinct().ToList();
                    if (wanted.Count == 0)
                    {
                        continue;
                    }

                    // All of the group's rows are read and then filtered in memory. Both ends of
                    // the range are inclusive.
                    foreach (var (timeStamp, values) in _dbContext.GetProcessValues(group.GroupId, columns).Where(row => row.DateTimeOffset >= from && row.DateTimeOffset <= to))
                    {
                        // NaN marks a sample that was missing or not numeric, so it produces no
                        // response.
                        responses.AddRange(wanted.Where(index => !float.IsNaN(values[index]))
                            .Select(index => new HistoryProcessValueResponse(group.ValueInfos[index].Id, (timeStamp, values[index]))));
                    }
                }
            }
            catch (Exception exception)
            {
                // On failure, the responses gathered before the exception are returned together
                // with the error issue.
                return Task.FromResult(OperationResult<List<HistoryProcessValueResponse>>.Create(responses, [Issue.Error(ReadIssueId, exception.Message, exception)]));
            }

            return Task.FromResult(OperationResult<List<HistoryProcessValueResponse>>.Create(responses));
        }
    }
}
