/*
 * Describes one argument the parser accepts: its name and whether the next token must be consumed
 * as its value. Create treats the argument as a flag unless needValue is passed as true.
 */
namespace Calsavex.Remote.Parser;

internal class ArgumentExpectation
{
    private ArgumentExpectation(bool needValue, string argumentName)
    {
        NeedValue = needValue;
        ArgumentName = argumentName;
    }
    
    public bool NeedValue { get; internal set; }
    public string ArgumentName { get; set; }

    internal static ArgumentExpectation Create(string argumentName, bool needValue = false)
    {
        return new ArgumentExpectation(needValue, argumentName);
    }
}
