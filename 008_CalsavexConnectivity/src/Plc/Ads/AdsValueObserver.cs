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
        /// Only the latest raw bytes per id are kept; earlier notifications are overwritten.
        /// </summary>
        private Dictionary<ProcessValueId, ReadOnlyMemory<byte>> _lastValues = new Dictionary<ProcessValueId, ReadOnlyMemory<byte>>();

        public AdsValueObserver(AdsClient session, AdsSettings settings):base(session, settings ) { }


        internal Dictionary<ProcessValueId, ReadOnlyMemory<byte>> GetValues()
        {
            // This returns the live dictionary itself, which notifications keep changing while the
            // caller reads it.
            return _lastValues;
        }

        internal DateTimeOffset LastNotification { get; private set; }

        internal override void OnAdsNotification(object sender, AdsNotificationEventArgs e)
        {
            if (e is null)
            {
                _log.Error("Error in Ads Notification.");
                return;
            }

            // Notifications whose user data is not a ProcessValueId are ignored without logging.
            if (e.UserData is ProcessValueId)
            {
                var pvId = (ProcessValueId)e.UserData;
                var pv = e.Data;

                _lastValues[pvId] = pv;
                // This hides the base class's LastNotification, so code that holds the base type
                // never sees the time set here.
                LastNotification = DateTimeOffset.Now;
            }
        }
    }
}
