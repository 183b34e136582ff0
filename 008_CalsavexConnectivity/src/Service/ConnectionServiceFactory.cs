/*
 * Builds connection services from settings and implements the default service, which keeps a cache
 * of process values read through an OPC UA or ADS collector. Callers register sets of values under
 * a registration id, and each value is reference-counted so that a value shared by several
 * registrations is registered with the collector once and released only with its last user. A
 * polling timer runs OnUpdate at the configured update rate: it first sends writes queued by
 * WriteValue or WriteValues, then rereads every registered value into the last-read cache.
 * GetValues and GetAllValues answer only from that cache, and the first such call fills it itself.
 * One ReaderWriterLockSlim is taken around the registration maps, the write queue and the cache,
 * and polling is stopped while registrations change.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Result;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Text;

namespace Calsavex.Connectivity.Service
{
    public static class ConnectionServiceFactory
    {
        /// <summary>
        /// Chooses the implementation from ConnectionType: OpcUa and Ads share the default service,
        /// whose constructor connects at once; SimulatedFromFile gets the simulated service; any
        /// other type throws ArgumentException.
        /// </summary>
        public static IRegisteredValueConnectionService CreateRegistered(IConnectionSettings connectionSettings)
        {
            ArgumentNullException.ThrowIfNull(connectionSettings);

            if (connectionSettings.ConnectionType == ConnectionType.OpcUa
                || connectionSettings.ConnectionType == ConnectionType.Ads)
            {
                return new DefaultRegisteredValueConnectionService(connectionSettings);
            }
            else if (connectionSettings.ConnectionType == ConnectionType.SimulatedFromFile)
            {
                return new SimulatedRegisteredValueConnectionService();
            }

            throw new ArgumentException($"No connection service for {nameof(ConnectionType)} = '{connectionSettings.ConnectionType}'" +
                $"supported at the moment");
        }
    }

    internal class DefaultRegisteredValueConnectionService : IRegisteredValueConnectionService
    {
        private readonly IConnectionSettings _connectionSettings;
        /// <summary>
        /// Set in Startup from the concrete settings type, not from ConnectionType, and replaced by
        /// a new instance on each Reconnect.
        /// </summary>
        private IProcessDataCollector _collector;
        /// <summary>
        /// Pending writes keyed by value id; only the latest value per id is kept until the next
        /// ready poll drains the queue.
        /// </summary>
        public Dictionary<ProcessValueId, IProcessValue> _processValuesToWrite;

        /// <summary>
        /// ReaderWriterLockSlim does not allow recursion by default, so code running while this
        /// lock is held must not take it again.
        /// </summary>
        private System.Threading.ReaderWriterLockSlim cacheLock = new System.Threading.ReaderWriterLockSlim();
        private Dictionary<ValuesConnectionRegistrationId, ValuesConnectionRegistration> _registrations = [];
        /// <summary>
        /// Read set: each value id maps to an entry counting how many registrations use that value.
        /// </summary>
        private Dictionary<ProcessValueId, RegistrationEntry> _processValuesToRead = [];

        private bool firstInitCacheDone = false;

        public string LastWriteAction { get; private set; } = string.Empty;
        public string LastError { get; private set; } = string.Empty;
        public DeviceId ConnectedDevice { get; private set; }
        public Shared.Types.Interval.IntervalPolling<bool> _intervalPolling;
        private Dictionary<ProcessValueId, IProcessValue> _lastReadedSet = [];
        private DateTimeOffset _lastUpdateTime = DateTimeOffset.MinValue;

        /// <summary>
        /// Construction connects the collector and starts polling synchronously, so creating the
        /// service already talks to the device.
        /// </summary>
        public DefaultRegisteredValueConnectionService(IConnectionSettings connectionSettings)
        {
            _connectionSettings = connectionSettings;

            _processValuesToWrite = new Dictionary<ProcessValueId, IProcessValue>();
            Startup(connectionSettings);
        }

        /// <summary>
        /// If Connect throws, the exception leaves Startup before ConnectedDevice is set and before
        /// polling is started.
        /// </summary>
        private void Startup(IConnectionSettings connectionSettings)
        {
            _processValuesToWrite = new Dictionary<ProcessValueId, IProcessValue>();

            if (_connectionSettings is OpcUaSettings opcUaSettings)
            {
                _collector = new OpcUaProcessDataCollector(opcUaSettings);
                _collector.Connect();
                ConnectedDevice = connectionSettings.DeviceId;
            }

            if (_connectionSettings is AdsSettings adsSettings)
            {
                _collector = new AdsProcessDataCollector(adsSettings);
                _collector.Connect();
                ConnectedDevice = connectionSettings.DeviceId;
            }

            RefreshIntervalPolling();
        }

        /// <summary>
        /// The poller is created once, bound to OnUpdate; stopping, setting the interval and
        /// starting again makes it use the current UpdateRate after every registration change.
        /// </summary>
        private bool RefreshIntervalPolling()
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (_intervalPolling == null)
                {
                    _intervalPolling = new Shared.Types.Interval.IntervalPolling<bool>(OnUpdate);
                }
                _intervalPolling.Stop();
                _intervalPolling.SetInterval(_connectionSettings.UpdateRate);
                _intervalPolling.Start();
            }
            finally { cacheLock.ExitWriteLock(); }
            
            return true;
        }

        /// <summary>
        /// Only queues the values; they reach the collector on the next poll whose collector is
        /// ready, and the returned result has no issues even though nothing has been written yet.
        /// </summary>
        public Task<Shared.Types.Result.OperationResult<Shared.Types.Nothing.Nothing>> WriteValues(List<IProcessValue> processValues)
        {
            cacheLock.EnterWriteLock();
            try
            {
                foreach (var v in processValues)
                {
                    WriteProcessValue(v);
                }
            }
            finally { cacheLock.ExitWriteLock(); }

            return Task.FromResult(Shared.Types.Result.OperationResult<Shared.Types.Nothing.Nothing>
                .Create(Shared.Types.Nothing.Nothing.Instance(), new List<Issue>()));
        }

        public async Task<Shared.Types.Result.OperationResult<Shared.Types.Nothing.Nothing>> WriteValue(IProcessValue processValue)
        {
            cacheLock.EnterWriteLock();
            try
            {
                WriteProcessValue(processValue);
            }
            finally { cacheLock.ExitWriteLock(); }

            return Shared.Types.Result.OperationResult<Shared.Types.Nothing.Nothing>
                .Create(Shared.Types.Nothing.Nothing.Instance(), new List<Issue>());
        }

        /// <summary>
        /// The last queued value per id wins: queuing A = 5 and then A = 7 before a poll sends only
        /// 7.
        /// </summary>
        private void WriteProcessValue(IProcessValue processValue)
        {
            if (!_processValuesToWrite.ContainsKey(processValue.ValueInfo.Id))
            {
                _processValuesToWrite.Add(processValue.ValueInfo.Id, processValue);
            }
            else
            {
                _processValuesToWrite[processValue.ValueInfo.Id] = processValue;
            }
        }

        /// <summary>
        /// Values registered after the last cache fill are not in _lastReadedSet yet, so they are
        /// left out until the next poll.
        /// </summary>
        public async Task<OperationResult<ValueInfo>> GetAllValues()
        {
            await HandleInitCacheLastReadedValues();

            Dictionary<ProcessValueId, IProcessValue> dids = new Dictionary<ProcessValueId, IProcessValue>();

            cacheLock.EnterReadLock();
            try
            {
                foreach (var item in _registrations)
                {
                    foreach (var val in item.Value.ValueInfos)
                    {
                        // A value used by two registrations is added once, thanks to the dids
                        // check.
                        if (_lastReadedSet.ContainsKey(val.Id) && !dids.ContainsKey(val.Id))
                        {
                            dids.Add(val.Id, _lastReadedSet[val.Id]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an error the result is still returned, holding whatever was collected before
                // it.
                LastError = FormatErrorMessage(ex);
            }
            finally { cacheLock.ExitReadLock(); }

            return OperationResult<ValueInfo>.Create(
                new ValueInfo
                {
                    ProcessValues = dids.ToImmutableDictionary(),
                    LastUpdate = _lastUpdateTime
                }, new List<Issue>());
        }

        /// <summary>
        /// An unknown id yields an empty value set with no issue rather than an error.
        /// </summary>
        public async Task<OperationResult<ValueInfo>> GetValues(ValuesConnectionRegistrationId id)
        {
            await HandleInitCacheLastReadedValues();

            Dictionary<ProcessValueId, IProcessValue> dids = new Dictionary<ProcessValueId, IProcessValue>();

            cacheLock.EnterReadLock();
            try
            {
                if (_registrations.ContainsKey(id))
                {
                    foreach (var val in _registrations[id].ValueInfos)
                    {
                        if (_lastReadedSet.ContainsKey(val.Id))
                        {
                            dids.Add(val.Id, _lastReadedSet[val.Id]);
                        }
                    }

                }
            }
            finally
            {
                cacheLock.ExitReadLock();
            }

            return OperationResult<ValueInfo>.Create(
                new ValueInfo
                {
                    ProcessValues = dids.ToImmutableDictionary(),
                    LastUpdate = _lastUpdateTime
                }, new List<Issue>());
        }

        /// <summary>
        /// Drops pending writes and the read set, builds a new collector (Startup restarts polling
        /// with nothing to read), then replays the saved registrations so the counts are rebuilt
        /// from zero.
        /// </summary>
        public void Reconnect()
        {
            _processValuesToRead.Clear();
            _processValuesToWrite.Clear();

            _intervalPolling.Stop();
            // A copy is needed because RegisterValues adds each registration back into
            // _registrations while this loop runs.
            var registrations = new List<ValuesConnectionRegistration>(_registrations.Values);
            _registrations.Clear();
            Startup(_connectionSettings);

            foreach (var registration in registrations)
            {
                try
                {
                    RegisterValues(registration);
                }
                catch (Exception ex)
                {
                    // A registration the new collector refuses stays listed, so the next Reconnect
                    // tries it again and the others are still registered.
                    LastError = FormatErrorMessage(ex);
                    _registrations.TryAdd(registration.Id, registration);
                }
            }
        }

        public Dictionary<ProcessValueId, RegistrationEntry> RegistrationInfo => _processValuesToRead;
        public int CountRegistrations => _registrations.Values.Count;
        public DateTimeOffset LastValueChange => _collector.LastValueChange;

        /// <summary>
        /// An id that is already registered returns with no change; polling was not stopped yet in
        /// that case, so it keeps running.
        /// </summary>
        public void RegisterValues(ValuesConnectionRegistration registration)
        {
            cacheLock.EnterWriteLock();
            try
            {
                if (HasRegistration(registration.Id))
                {
                    return;
                }

                // Stopping polling keeps OnUpdate from reading the read set while counts and
                // collector registrations change; RefreshIntervalPolling starts it again.
                _intervalPolling.Stop();

                foreach (var val in registration.ValueInfos)
                {
                    // Example: two registrations both holding value A leave A with
                    // CountRegistrations = 2.
                    if (_processValuesToRead.ContainsKey(val.Id))
                    {
                        _processValuesToRead[val.Id].CountRegistrations++;
                    }
                    else
                    {
                        RegistrationEntry rg = new RegistrationEntry
                        {
                            ProcessValueInfo = val,
                            CountRegistrations = 1
                        };
                        _processValuesToRead.Add(val.Id, rg);
                    }
                }

                foreach (var val in registration.ValueInfos)
                {
                    // The collector gets each value once, however many registrations share it.
                    if (!_collector.IsRegistered(val))
                    {
                        _collector.Register(val);
                    }
                }

                _registrations.Add(registration.Id, registration);
            }
            catch
            {
                // Undoing the counts also unregisters values whose count falls to zero; polling is
                // restarted here because the rethrow skips RefreshIntervalPolling.
                ReleaseValues(registration.ValueInfos);
                _intervalPolling.Start();
                throw;
            }
            finally { cacheLock.ExitWriteLock(); }

            RefreshIntervalPolling();
        }

        public bool HasRegistration(ValuesConnectionRegistrationId id)
        {
            return _registrations.ContainsKey(id);
        }

        /// <summary>
        /// An unknown id never reaches the caller as an exception; it is recorded in LastError and
        /// polling is restarted.
        /// </summary>
        public void UnRegisterValues(ValuesConnectionRegistrationId id)
        {
            cacheLock.EnterWriteLock();
            try
            {
                _intervalPolling.Stop();

                if (!_registrations.ContainsKey(id))
                {
                    throw new ArgumentException($"Cannot unregister.{nameof(ValuesConnectionRegistration)} " +
                        $"with id = {id} is not registered.");
                }

                ReleaseValues(_registrations[id].ValueInfos);
                _registrations.Remove(id);
            }
            catch (Exception ex)
            {
                LastError = FormatErrorMessage(ex);
            }
            finally { cacheLock.ExitWriteLock(); }

            RefreshIntervalPolling();
        }

        /// <summary>
        /// Counts one registration fewer for each value. A value leaves the collector and the read
        /// set only when no registration still uses it.
        /// </summary>
        private void ReleaseValues(IEnumerable<IProcessValueInfo> valueInfos)
        {
            foreach (var val in valueInfos)
            {
                // A registration kept after a refused re-registration has no values to read.
                if (!_processValuesToRead.TryGetValue(val.Id, out var reg))
                {
                    continue;
                }

                // Example: A with a count of 2 goes to 1 and stays registered; when the second
                // registration leaves, the count reaches 0 and A is unregistered and removed.
                reg.CountRegistrations--;
                if (reg.CountRegistrations <= 0)
                {
                    if (_collector.IsRegistered(val))
                    {
                        _collector.UnRegister(val);
                    }

                    _processValuesToRead.Remove(val.Id);
                }
            }
        }

        /// <summary>
        /// Returns false without touching the queue when the collector is not ready, so queued
        /// writes wait for a later poll.
        /// </summary>
        private async Task<bool> OnUpdate(Shared.Types.Interval.PollingInfo info)
        {
            LastError = string.Empty;

            if (!_collector.IsReady())
            {
                return false;
            }

            cacheLock.EnterWriteLock();
            try
            {
                // Resolves to the private Dictionary overload, which takes no lock; the public
                // List overload would try to enter the write lock already held here. Writes go out
                // before the reread.
                WriteValues(_processValuesToWrite).GetAwaiter().GetResult();
                // If a write throws, Clear is skipped and the whole queue, including values
                // already sent, is sent again on the next poll.
                _processValuesToWrite.Clear();

                FillCacheLastReadedValues().GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                LastError = FormatErrorMessage(ex);
            }
            finally
            {
                cacheLock.ExitWriteLock();
            }

            return true;
        }

        /// <summary>
        /// Writes each queued value straight to the collector; callers must already hold the write
        /// lock.
        /// </summary>
        private Task WriteValues(Dictionary<ProcessValueId, IProcessValue> processValuesToWrite)
        {
            foreach (var val in processValuesToWrite)
            {
                _collector.WriteValue(val.Value);
                // Only the last written value stays visible in LastWriteAction.
                LastWriteAction = $"{val.Value.ValueInfo.Address.FullPath} => {val.Value}";
            }

            return Task.CompletedTask;
        }

        public bool IsReady()
        {
            return _collector.IsReady();
        }

        public bool IsConnectionActive()
        {
            return _collector.IsAlive();
        }

        /// <summary>
        /// Records the time and the stack trace, not the exception message.
        /// </summary>
        private string FormatErrorMessage(Exception ex)
        {
            return $"{DateTimeOffset.Now} - {ex.StackTrace}";
        }

        /// <summary>
        /// The flag is checked outside the lock for speed and again inside it so only one caller
        /// fills the cache; later refreshes come only from polls.
        /// </summary>
        private async Task HandleInitCacheLastReadedValues()
        {
            if (!firstInitCacheDone)
            {
                cacheLock.EnterWriteLock();
                try
                {
                    if (!firstInitCacheDone)
                    {
                        FillCacheLastReadedValues().GetAwaiter().GetResult();
                        firstInitCacheDone = true;
                    }
                }
                finally { cacheLock.ExitWriteLock(); }
            }
        }

        /// <summary>
        /// If a read throws, the cache holds only the values read so far and _lastUpdateTime keeps
        /// its previous time.
        /// </summary>
        private async Task FillCacheLastReadedValues()
        {
            _lastReadedSet.Clear();

            foreach (var regEntry in _processValuesToRead)
            {
                var pid = await _collector.GetProcessValue(regEntry.Value.ProcessValueInfo);
                _lastReadedSet.Add(regEntry.Value.ProcessValueInfo.Id, pid);
            }
            _lastUpdateTime = DateTimeOffset.Now;
        }


    }

    /// <summary>
    /// The count is changed only by the service through the internal setters; an entry is removed
    /// when it reaches zero.
    /// </summary>
    [DebuggerDisplay("{DebuggerDisplay,nq}")]
    public class RegistrationEntry
    {
        public IProcessValueInfo ProcessValueInfo { get; internal set; }
        public int CountRegistrations { get; internal set; }

        public override string ToString()
        {
            return DebuggerDisplay;
        }

        /// <summary>
        /// Shows the value's address path and how many registrations use it.
        /// </summary>
        private string DebuggerDisplay
        {
            get
            {
                StringBuilder str = new StringBuilder();
                str.Append($"ProcessValue {ProcessValueInfo.Address.FullPath} ");
                str.Append($" [CNT Registrations = {CountRegistrations}]");
                return str.ToString();
            }
        }
    }
}
