/*
 * One parsed command-line argument: its name and, for value-taking arguments, the raw string that
 * followed it, with typed conversion on demand through the component-model type converters.
 * Instances are built through the internal factories, which ArgumentParser uses while parsing.
 */
using System.ComponentModel;

namespace Calsavex.Remote.Parser;

public class Argument
{
    private Argument(bool hasValue, string value, string argumentName)
    {
        HasValue = hasValue;
        Value = value;
        ArgumentName = argumentName;
    }
    
    public bool HasValue { get; internal set; }
    public string Value { get; internal set; }

    public string ArgumentName { get; set; }

    
    internal static Argument Create(string argumentName, string value)
    {
        return new Argument(true, value, argumentName);
    }

    internal static Argument Create(string argumentName)
    {
        // A flag without a value still reports HasValue as true, and its Value is the empty
        // string.
        return new Argument(true, "", argumentName);
    }

    public bool GetValue<T>(out T output)
    {
        if (!HasValue)
        {
            output = default(T);
            return false;
        }
        return TryConvert<T>(Value, out output);
    }

    private static bool TryConvert<T>(string input, out T output)
    {
        try
        {
            // TypeDescriptor picks the converter registered for T. GetValue<int> on "42" gives 42
            // and true, while "abc" makes ConvertFromString throw; the catch below turns that into
            // false with default(T).
            var converter = TypeDescriptor.GetConverter(typeof(T));
            if (converter != null)
            {
                output = (T)converter.ConvertFromString(input);
                return true;
            }
            output = default(T);
            return false;
        }
        catch (Exception)
        {
            output = default(T);
            return false;
        }
    }
}
