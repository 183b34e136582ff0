/*
 * Holds the TCP port number that RemoteControlClient connects to for every remote command.
 */
namespace Calsavex.Remote;

internal static class Constants
{
    public const int InPortNumber = 5555;
}
