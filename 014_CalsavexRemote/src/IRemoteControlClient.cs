/*
 * Contract for sending one command string to a remote-control endpoint at an IP address and
 * getting its result back.
 */
using System.Net;

namespace Calsavex.Remote;

public interface IRemoteControlClient
{
    Task<RemoteControlExecutionResult> ExecuteCommand(IPAddress ip, string commandInput);
}
