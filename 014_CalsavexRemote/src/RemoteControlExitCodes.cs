/*
 * Exit codes carried in RemoteControlExecutionResult.ExitCode; the client itself produces
 * ConnectionError and Timeout.
 */
namespace Calsavex.Remote;

public static class RemoteControlExitCodes
{
    public const int Success = 0;
    public const int Cancelled = 240;
    public const int ConnectionError = -100;
    public const int CommandNotRegistered = -200;
    public const int Timeout = 408;
}
