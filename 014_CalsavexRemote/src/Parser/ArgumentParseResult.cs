/*
 * Read-only view of what ArgumentParser produced: the issues raised and the arguments parsed,
 * keyed by the argument string as it was typed.
 */
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace Calsavex.Remote.Parser;

public class ArgumentParseResult
{
    private ArgumentParseResult(List<Issue> issues, Dictionary<string, Argument> arguments)
    {
        Issues = issues;
        Arguments = arguments;
    }

    public IReadOnlyList<Issue> Issues { get; }
    public IReadOnlyDictionary<string, Argument> Arguments { get; }

    internal static ArgumentParseResult Create(List<Issue> issues, Dictionary<string, Argument> arguments)
    {
        return new ArgumentParseResult(issues, arguments);
    }

    /// <summary>
    /// Returns Nothing when the name was not given on the command line, otherwise the parsed
    /// Argument, so a flag's presence shows as whether a value comes back.
    /// </summary>
    public Maybe<Argument> FindArgument(string argumentName)
    {
        if (!this.Arguments.ContainsKey(argumentName))
        {
            return Maybe.Nothing<Argument>();
        }
        return Arguments[argumentName];
    }
}
