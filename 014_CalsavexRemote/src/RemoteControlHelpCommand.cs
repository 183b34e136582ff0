/*
 * Built-in "help" command that answers from the server's registered command list. With no
 * arguments it lists each registered command's primary name; with an argument it returns the help
 * text of the command whose name matches. It always returns a Success result, even when nothing
 * matches, and does not use the cancellation token or the progress sink.
 */
using System.Text;

namespace Calsavex.Remote;

internal class RemoteControlHelpCommand : IRemoteControlCommand
{
    private readonly IRemoteControlServer _remoteControlServer;

    public RemoteControlHelpCommand(IRemoteControlServer remoteControlServer)
    {
        _remoteControlServer = remoteControlServer;
    }

    public string CommandString
    {
        get
        {
            return "help";
        }
    }

    public IReadOnlyList<string> CommandStringAliases
    {
        get
        {
            return new[] {"??"};
        }
    }

    public string GetHelp()
    {
        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.AppendLine("Type \"help\" lists all available IRemoteControlCommand of your application.");
        stringBuilder.AppendLine("");
        stringBuilder.AppendLine("Type \"help\" <CommandString> displays the help information of the specific IRemoteControlCommand.");
        stringBuilder.AppendLine("");

        return stringBuilder.ToString();
    }

    public Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        StringBuilder stringBuilder = new StringBuilder();

        // Only CommandString is listed; aliases are not shown.
        if (args.Length == 0)
        {
            stringBuilder.AppendLine("List of available IRemoteControlCommand's");
            stringBuilder.AppendLine("");

            foreach (var remoteControlCommand in _remoteControlServer.RegisteredRemoteControlCommands)
            {
                stringBuilder.AppendLine($"{remoteControlCommand.CommandString}");
            }
        }
        else
        {
            // Only the first argument is used, and any extra ones are ignored. The match is an
            // exact, case-sensitive comparison with CommandString, so "HELP", or an alias such as
            // "??", finds nothing and yields an empty Success text.
            var name = args[0].Trim();

            foreach (var remoteControlCommand in _remoteControlServer.RegisteredRemoteControlCommands)
            {
                if (name.Equals(remoteControlCommand.CommandString))
                {
                    var remoteControlCommandHelp = remoteControlCommand.GetHelp();
                    stringBuilder.AppendLine(remoteControlCommandHelp);
                }
            }
        }

        var stringResult = stringBuilder.ToString();
        // Success encodes the text as ASCII, so non-ASCII characters in any command's help arrive
        // as '?'.
        var result = RemoteControlExecutionResult.Success(stringResult);
        return Task.FromResult(result);
    }
}
