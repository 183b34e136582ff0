namespace Calsavex.Compilers;

/// <summary>
/// A diagnostic of a parse, spanning the source from Start to End.
/// </summary>
public interface IParseError
{
    ErrorSeverity Severity { get; }

    CodePosition Start { get; }

    CodePosition End { get; }

    string Message { get; }
}
