/*
 * Holds a script compilation outcome: either a loaded assembly with Success true, or a list of
 * error messages with Success false.
 */
using System.Reflection;

namespace Calsavex.Connectivity.Script;

internal class ScriptCompilationResult
{
    internal bool Success { get; private set; }
    internal Assembly? Assembly { get; private set; }
    internal List<string> Errors { get; private set; }

    /// <summary>
    /// Errors starts empty, so a valid result has an empty list rather than null; Assembly stays
    /// null on failure.
    /// </summary>
    private ScriptCompilationResult()
    {
        Errors = new List<string>();
    }

    public static ScriptCompilationResult CreateValid(Assembly assembly)
    {
        return new ScriptCompilationResult()
        {
            Assembly = assembly,
            Success = true
        };
    }

    public static ScriptCompilationResult CreateError(List<string> errors)
    {
        return new ScriptCompilationResult()
        {
            Errors = errors,
            Success = false
        };
    }
}
