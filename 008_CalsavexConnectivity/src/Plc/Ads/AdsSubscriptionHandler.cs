/*
 * Base class for ADS notification receivers. The constructor wires the subclass's
 * OnAdsNotification to the client's event, and Register and UnRegister add or remove one on-change
 * device notification per process value. Two dictionaries keyed by ProcessValueId hold the
 * registered infos and the handles the client returns; UnRegister needs the stored handle to
 * delete a notification. Each value's id travels as notification user data, which lets subclasses
 * map incoming data back to the value. A one-slot semaphore serializes single-value registration
 * and removal.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Logging;
using TwinCAT.Ads;

namespace Calsavex.Connectivity.Plc.Ads
{
    internal abstract class AdsSubscriptionHandler : IDisposable
    {
        private AdsSettings _settings;
        private readonly ILog _log = Log.Create<AdsValueObserver>();
        /// <summary>
        /// Handle per registered id, kept so the device notification can be deleted later.
        /// </summary>
        private Dictionary<ProcessValueId, uint> _registeredNotificationHandles = new Dictionary<ProcessValueId, uint>();
        /// <summary>
        /// Infos added through Register, used for the duplicate check and for IsRegistered.
        /// </summary>
        internal Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues { get; } = new Dictionary<ProcessValueId, IProcessValueInfo>();

        /// <summary>
        /// Initial count 1, so at most one Register or UnRegister body runs at a time.
        /// </summary>
        private SemaphoreSlim _semaphore;

        private bool _isready;
        public bool IsReady => _isready;
        /// <summary>
        /// Each subclass decides how to handle a notification; the constructor attaches this
        /// handler before any value is registered.
        /// </summary>
        abstract internal void OnAdsNotification(object sender, AdsNotificationEventArgs e);

        public AdsSubscriptionHandler(AdsClient session, AdsSettings settings)
        {
            _settings = settings;
            _semaphore = new SemaphoreSlim(1);

            session.AdsNotification += OnAdsNotification;

            _isready = true;
        }

        private void ReinitSubscriptions(AdsClient session, params IProcessValueInfo[] processValues)
        {
            AddToSubscriptions(session, processValues);
        }

        /// <summary>
        /// Byte length comes from the .NET type via AdsByteCalculator. If that gives zero or less,
        /// the symbol's size read from the PLC is used instead. Each notification is OnChange, with
        /// the settings' UpdateRate as cycle time and 0 as max delay.
        /// </summary>
        private void AddToSubscriptions(AdsClient session, params IProcessValueInfo[] processValueInfos)
        {
            foreach (var processValueInfo in processValueInfos)
            {
                var length = AdsByteCalculator.GetByteLength(processValueInfo.DataType);
                var notiSettings = new NotificationSettings(AdsTransMode.OnChange, _settings.UpdateRate, 0);

                if (length <= 0)
                {
                    var info = session.ReadSymbol(processValueInfo.Address.FullPath);
                    length = info.Size;
                }

                // The id is passed as user data so notifications carry it back to
                // OnAdsNotification. Dictionary.Add throws if the id already has a handle.
                var notificationHandle = session.AddDeviceNotification(processValueInfo.Address.FullPath, length, notiSettings, processValueInfo.Id);
                _registeredNotificationHandles.Add(processValueInfo.Id, notificationHandle);
            }
        }


        /// <summary>
        /// Values are registered one at a time, so if one fails, those already registered stay
        /// registered.
        /// </summary>
        public void Register(AdsClient session, params IProcessValueInfo[] processValueInfos)
        {
            ArgumentNullException.ThrowIfNull(processValueInfos, nameof(processValueInfos));

            foreach (IProcessValueInfo processValueInfo in processValueInfos)
            {
                this.Register(session, processValueInfo);
            }
        }

        public void Register(AdsClient session, IProcessValueInfo processValueInfo)
        {
            ArgumentNullException.ThrowIfNull(processValueInfo, nameof(processValueInfo));

            // The duplicate check runs before the semaphore is taken.
            if (this.RegisteredProcessValues.ContainsKey(processValueInfo.Id))
            {
                throw new ArgumentException(string.Format("{0} with id {1} is already registered", nameof(IProcessValue),
                    processValueInfo.Id));
            }

            try
            {
                _semaphore.Wait();
                // The subscription is added before the info is recorded, so if the client call
                // throws, the value is not marked as registered.
                AddToSubscriptions(session, processValueInfo);
                this.RegisteredProcessValues.Add(processValueInfo.Id, processValueInfo);
                _log.Debug("Register IProcessValueInfo");
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public void UnRegister(AdsClient session, IProcessValueInfo processValueInfo)
        {
            ArgumentNullException.ThrowIfNull(processValueInfo, nameof(processValueInfo));

            try
            {
                _semaphore.Wait();
                // Ids that are not registered are ignored. For a known id, the info is removed
                // first, then the notification is deleted by its stored handle. If no handle is
                // stored, ArgumentException is thrown after the info is already gone.
                if (this.RegisteredProcessValues.ContainsKey(processValueInfo.Id))
                {
                    this.RegisteredProcessValues.Remove(processValueInfo.Id);
                    uint notificationHandle = 0;
                    if(!_registeredNotificationHandles.ContainsKey(processValueInfo.Id))
                        throw new ArgumentException("Cannot remove Subscription");

                    notificationHandle = _registeredNotificationHandles[processValueInfo.Id];
                    session.DeleteDeviceNotification(notificationHandle);
                    _registeredNotificationHandles.Remove(processValueInfo.Id);
                    _log.Debug("UnRegister IProcessValueInfo");
                }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public void UnRegister(AdsClient session, IProcessValueInfo[] processValueInfos)
        {
            ArgumentNullException.ThrowIfNull(processValueInfos, nameof(processValueInfos));

            foreach (IProcessValueInfo processValueInfo in processValueInfos)
            {
                this.UnRegister(session,processValueInfo);
            }
        }

        /// <summary>
        /// Consults only the local dictionary; the session argument is not used.
        /// </summary>
        public bool IsRegistered(AdsClient session, IProcessValueInfo processValueInfo)
        {
            ArgumentNullException.ThrowIfNull(processValueInfo, nameof(processValueInfo));

            return this.RegisteredProcessValues.ContainsKey(processValueInfo.Id);
        }

        internal DateTimeOffset LastNotification { get; private set; }

        public void Dispose()
        {
        }
    }
}
