/*
 * Samples history groups into database tables on timers. Start creates one table per group that
 * has values, with one column per value Guid. It registers the group's values with the polling
 * service and starts a timer that reads and inserts a row each period. Groups also keeps every
 * group, including empty ones, for HistoryProcessValueService to read from.
 */
using System.Globalization;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Service;
using Calsavex.Logging;
using GarreZa.Hmi.Server.Db.Context;
using GarreZa.Hmi.Server.ProcessValue.Model;

namespace GarreZa.Hmi.Server.ProcessValue.Services
{
    /// <summary>
    /// Records each history group into its own table: the group's values are registered with the
    /// polling service and read at the group's rate; values that are not numbers or booleans are
    /// recorded as empty.
    /// </summary>
    internal class HistoryProcessValueCollector : IHistoryProcessValueCollector, IDisposable
    {
        private static readonly ILog Log = Calsavex.Logging.Log.Create<HistoryProcessValueCollector>();

        private readonly IProcessValueDbContext _dbContext;
        private readonly IProcessValuePollingService _pollingService;
        /// <summary>
        /// There is one timer per non-empty group, and all of them are stopped by Dispose.
        /// </summary>
        private readonly List<Timer> _timers = new();

        public HistoryProcessValueCollector(IProcessValueDbContext dbContext, IProcessValuePollingService pollingService)
        {
            _dbContext = dbContext;
            _pollingService = pollingService;
        }

        public IReadOnlyList<HistoryValueGroupSettings> Groups { get; private set; } = [];

        public Task Start(List<HistoryValueGroupSettings> collectionSettings)
        {
            // Groups is replaced even for groups that are skipped below, so readers see the full
            // list.
            Groups = collectionSettings;
            foreach (var group in collectionSettings.Where(g => g.ValueInfos.Count > 0))
            {
                // The column order is the order of ValueInfos. ToFloat and
                // HistoryProcessValueService rely on this order.
                var columns = group.ValueInfos.Select(info => info.Id.Guid).ToList();
                _dbContext.ExecuteCreateHistoryTable(group.GroupId, columns);
                var registration = ValuesConnectionRegistration.Create(group.ValueInfos.ToArray());
                _pollingService.RegisterValues(registration);
                // The first sample is taken at once, and the group's rate value, cast to int, is
                // the period in milliseconds. The task is discarded, so overlapping samples are
                // not prevented.
                _timers.Add(new Timer(_ => _ = CollectAsync(group, columns, registration.Id), null, 0, (int)group.Rate));
            }
            return Task.CompletedTask;
        }

        private async Task CollectAsync(HistoryValueGroupSettings group, List<Guid> columns, ValuesConnectionRegistrationId registrationId)
        {
            var result = await _pollingService.GetValues(registrationId);
            // When the read has issues, no row is written for this tick.
            if (result.Issues.Any())
            {
                return;
            }

            try
            {
                var values = group.ValueInfos.Select(info => ToFloat(result.Value.ProcessValues.TryGetValue(info.Id, out var value) ? value.Value : null));
                _dbContext.ExecuteInsertData(group.GroupId, columns, string.Join(";", values.Select(v => v.ToString(CultureInfo.InvariantCulture))));
            }
            catch (Exception exception)
            {
                Log.Error($"Recording history group {group.GroupId} failed.", exception);
            }
        }

        /// <summary>
        /// A boolean becomes 1 or 0, and other convertibles are converted with the invariant
        /// culture. Strings and non-convertibles become NaN. A conversion that throws is caught by
        /// the caller's try.
        /// </summary>
        private static float ToFloat(object? value) => value switch
        {
            bool flag => flag ? 1 : 0,
            IConvertible convertible when value is not string => Convert.ToSingle(convertible, CultureInfo.InvariantCulture),
            _ => float.NaN
        };

        public void Dispose()
        {
            // Disposing stops further sampling.
            _timers.ForEach(timer => timer.Dispose());
        }
    }
}
