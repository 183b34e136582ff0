/*
 * Fluent parser for command arguments: callers declare accepted names with New and Expect, then
 * Parse walks a token array, matches each token against those declarations and collects Argument
 * objects or an Issue. Declarations live in one dictionary keyed by argument name, and redeclaring
 * a name replaces the earlier entry, so the last Expect wins. Parse uses only local state, so one
 * configured parser can be reused for many inputs.
 */
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace Calsavex.Remote.Parser;

public class ArgumentParser
{
    /// <summary>
    /// Fixed ids passed to Issue.Error for the three kinds of failure Parse reports.
    /// </summary>
    public static readonly IssueId ParseErrorCommandArgumentNotExists = new IssueId(Guid.Parse("4f79ff2a-b183-43e4-8fc2-7067083650c8"));
    public static readonly IssueId ParseErrorCommandArgumentUsedTwice = new IssueId(Guid.Parse("c5e1d50d-f383-4969-a05a-5b4a5e2550fc"));
    public static readonly IssueId ParseErrorCommandArgumentNeedValue = new IssueId(Guid.Parse("c546ea14-3e14-4e8d-9cfc-76e21d040fde"));
    private Dictionary<string, ArgumentExpectation> _expectedArguments;
    private bool _withValueSet = false;
    

    private ArgumentParser()
    {
        _expectedArguments = new Dictionary<string, ArgumentExpectation>();
    }

    public static ArgumentParser New()
    {
        return new ArgumentParser();
    }
    
    /// <summary>
    /// Starts a parser that already expects argumentName as a value-taking argument.
    /// </summary>
    public static ArgumentParser New(string argumentName)
    {
        var argumentParser = new ArgumentParser();
        if (argumentParser._expectedArguments.ContainsKey(argumentName))
        {
            argumentParser._expectedArguments[argumentName] = ArgumentExpectation.Create(argumentName, true);
        }
        else
        {
            argumentParser._expectedArguments.Add(argumentName, ArgumentExpectation.Create(argumentName, true));    
        }

        return argumentParser;
    }

    public ArgumentParser Expect(string argumentName, bool needValue)
    {
        if (_expectedArguments.ContainsKey(argumentName))
        {
            _expectedArguments[argumentName] = ArgumentExpectation.Create(argumentName, needValue);
        }
        else
        {
            _expectedArguments.Add(argumentName, ArgumentExpectation.Create(argumentName, needValue));
        }

        return this;
    }

    /// <summary>
    /// Declares argumentName as a flag that takes no value; repeating a name with either overload
    /// overwrites its needValue setting.
    /// </summary>
    public ArgumentParser Expect(string argumentName)
    {
        if (_expectedArguments.ContainsKey(argumentName))
        {
            _expectedArguments[argumentName] = ArgumentExpectation.Create(argumentName, false);
        }
        else
        {
            _expectedArguments.Add(argumentName, ArgumentExpectation.Create(argumentName, false));
        }

        return this;
    }

    public ArgumentParser WithValue()
    {
        _withValueSet = true;
        return this;
    }

    /// <summary>
    /// Tokens are read left to right and parsing stops at the first problem, so Issues holds at
    /// most one entry, and arguments read before it stay in the result. With "-n" needing a value
    /// and "-v" a flag: ["-v","-n","5"] gives both, with -n holding "5"; ["-v","-v"] gives -v plus
    /// a used-twice issue; ["-n"] gives a need-value issue; an empty array gives no issues and no
    /// arguments.
    /// </summary>
    public ArgumentParseResult Parse(string[] arguments)
    {
        var parsedArguments = new Dictionary<string, Argument>();
        var issues = new List<Issue>();
        

        for (var i=0; i<arguments.Length; i++)
        {
            var argumentString = arguments[i];
            // Duplicates are found by the raw token, since parsed entries are keyed by it.
            if (parsedArguments.ContainsKey(argumentString))
            {
                var issue = Issue.Error(ParseErrorCommandArgumentUsedTwice, $"Argument {argumentString} used twice.");
                issues.Add(issue);
                break;
            }

            // Names are matched exactly as typed, so case and surrounding spaces matter.
            if (!_expectedArguments.ContainsKey(argumentString))
            {
                var issue = Issue.Error(ParseErrorCommandArgumentNotExists, $"Argument {argumentString} does not exist.");
                issues.Add(issue);
                break;
            }
            
            var argumentExpectation = _expectedArguments[argumentString];
            if (!argumentExpectation.NeedValue)
            {
                var argument = Argument.Create(argumentExpectation.ArgumentName);
                parsedArguments.Add(argumentString, argument);
            }
            else
            {
                // Advancing i here consumes the following token as the value whatever it looks
                // like, so a value equal to another argument name is taken as text and not as that
                // argument.
                i++;
                if (i >= arguments.Length)
                {
                    var issue = Issue.Error(ParseErrorCommandArgumentNeedValue, $"Argument {argumentString} need a value.");
                    issues.Add(issue);    
                    break;
                }
                var argumentValueString = arguments[i];
                var argument = Argument.Create(argumentExpectation.ArgumentName, argumentValueString);
                parsedArguments.Add(argumentString, argument);
                
            }
        }


        return ArgumentParseResult.Create(issues, parsedArguments);
    }
}
