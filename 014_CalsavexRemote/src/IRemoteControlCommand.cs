/*
 * Contract for a command the remote-control server can run: a primary name plus aliases, a help
 * text, and an async execution that takes split arguments, a cancellation token and a progress
 * sink.
 */
namespace Calsavex.Remote;

public interface IRemoteControlCommand
{
    string CommandString { get; }
    IReadOnlyList<string> CommandStringAliases { get; }

    string GetHelp();

    Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress);
}
