/*
 * Keeps the most recent raw notification bytes per process value so readers can fetch them by id.
 * OnAdsNotification, wired up by the base constructor, stores e.Data under the ProcessValueId that
 * registration attached as user data, then stamps LastNotification. TryGetValue reads under the
 * same lock that the handler writes under.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Logging;
using TwinCAT.Ads;
using TwinCAT.TypeSystem;

namespace Calsavex.Connectivity.Plc.Ads
{
    internal class AdsValueObserver : AdsSubscriptionHandler
    {
        private readonly ILog _log = Log.Create<AdsValueObserver>();
        /// <summary>
        /// One entry per id; each new notification overwrites the previous bytes.
        /// </summary>
        private Dictionary<ProcessValueId, ReadOnlyMemory<byte>> _lastValues = new Dictionary<ProcessValueId, ReadOnlyMemory<byte>>();
        private readonly object _lastValuesLock = new object();

        public AdsValueObserver(AdsClient session, AdsSettings settings):base(session, settings ) { }


        /// <summary>
        /// Looks up the latest bytes of one value while notifications are held off, without copying
        /// the whole dictionary.
        /// </summary>
        internal bool TryGetValue(ProcessValueId id, out ReadOnlyMemory<byte> value)
        {
            lock (_lastValuesLock)
            {
                return _lastValues.TryGetValue(id, out value);
            }
        }

        internal DateTimeOffset LastNotification { get; private set; }

        internal override void OnAdsNotification(object sender, AdsNotificationEventArgs e)
        {
            // A null event argument is logged and dropped.
            if (e is null)
            {
                _log.Error("Error in Ads Notification.");
                return;
            }

            // Notifications whose user data is not a ProcessValueId are ignored, and
            // LastNotification stays unchanged for them.
            if (e.UserData is ProcessValueId)
            {
                var pvId = (ProcessValueId)e.UserData;
                var pv = e.Data;

                lock (_lastValuesLock)
                {
                    _lastValues[pvId] = pv;
                }
                // Local time with offset of the last stored notification, set after the lock is
                // released.
                LastNotification = DateTimeOffset.Now;
            }
        }
    }
}
