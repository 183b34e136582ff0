/*
 * Creates and closes a TwinCAT AdsClient for one AdsSettings. CreateSession must run before
 * IsConnected or CloseSession, because both use the client it stores.
 */
using Calsavex.Connectivity.Common;
using TwinCAT.Ads;

namespace Calsavex.Connectivity.Plc.Ads
{
    internal class AdsSessionHandler
    {
        private readonly AdsSettings _settings;

        internal AdsClient? _adsClient;

        public AdsClient? AdsClient { get => _adsClient; }

        public AdsSessionHandler(AdsSettings settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// Each call replaces the stored client with a new one using a 10000 ms timeout. An empty
        /// AmsNetId connects by port only; otherwise the net id and port are both used. The method
        /// contains no await, so it completes synchronously.
        /// </summary>
        public async Task<AdsClient?> CreateSession()
        {
            _adsClient = new AdsClient();
            _adsClient.Timeout = 10000;
            if(string.IsNullOrEmpty(_settings.AmsNetId))
            {
                _adsClient.Connect(_settings.Port);
            }
            else
            {
                _adsClient.Connect(_settings.AmsNetId, _settings.Port);
            }

            return _adsClient;
        }

        /// <summary>
        /// Decides from the returned state alone: false only when the state is Invalid.
        /// </summary>
        internal bool IsConnected()
        {
            var result = _adsClient.TryReadState(out StateInfo stateInfo);
            if (stateInfo.AdsState == AdsState.Invalid) { return false; }
            return true;
        }

        public async Task CloseSession()
        {
            _adsClient.Close();
        }

    }
}
