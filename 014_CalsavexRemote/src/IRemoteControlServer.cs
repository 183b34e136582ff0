/*
 * Core-service contract for the remote-control server, exposing its registered commands, a way to
 * add one, and an event carrying received messages.
 */
using Calsavex.AppFactory;

namespace Calsavex.Remote;

public interface IRemoteControlServer : ICoreService
{
    event EventHandler<string> MessageReceived;
    List<IRemoteControlCommand> RegisteredRemoteControlCommands { get; }
    void Register(IRemoteControlCommand remoteControlCommand);
}
