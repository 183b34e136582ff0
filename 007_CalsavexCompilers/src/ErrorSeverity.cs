namespace Calsavex.Compilers;

/// <summary>
/// Ordered from the most to the least severe.
/// </summary>
public enum ErrorSeverity
{
    Error,
    Warning,
    Message
}
