using System.Threading.Tasks;
using Calsavex.Logging;
using Calsavex.Remote;

namespace GarreZa.RemoteControl
{
    /// <summary>
    /// Hands the studio's remote commands on to the remote control server of Calsavex.Remote, which
    /// starts listening as soon as it is created.
    /// </summary>
    internal class RemoteService : IRemoteService
    {
        private readonly ILog _log = Log.Create<RemoteService>();
        private readonly IRemoteControlServer _server;

        public RemoteService(IRemoteControlServer server)
        {
            _server = server;
        }

        public void Register(IRemoteControlCommand remoteControlCommand)
        {
            _server.Register(remoteControlCommand);
        }

        public Task Initialize()
        {
            _log.Info("Remote control server ready.");
            return Task.CompletedTask;
        }
    }
}
