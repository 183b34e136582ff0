using System.Diagnostics;

using Calsavex.Shared.Types.Maybe;

namespace Calsavex.Shared.Types.IssueHandling;

/// <summary>
/// Describes a problem and states the severity of the problem.
/// </summary>
public record Issue
{
	/// <summary>
	/// Record equality compares this field too. Exceptions are compared with Exception.Equals,
	/// which is reference equality, so two issues whose exceptions are distinct objects differ.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Maybe<Exception> _accordingException;

    public IssueId Id { get; init; }

    public Severity Severity { get; init; }

    public string Message { get; init; }

    public Maybe<Exception> AccordingException
    {
        get => _accordingException;
        // Only code in this assembly can replace the exception after creation.
        internal set => _accordingException = value;
    }

    /// <summary>
    /// Constructors are private, so instances come from the static factories or from
    /// with-expressions. An Info issue never carries an exception.
    /// </summary>
    private Issue(IssueId id, Severity severity, string message)
    {
        Id = id;
        Severity = severity;
        Message = message;
        // Always set here, so an issue without an exception reports HasNoValue.
        AccordingException = Maybe<Exception>.Nothing;
    }

    private Issue(IssueId id, Severity severity, string message, Exception exception)
    {
        Id = id;
        Severity = severity;
        Message = message;
        // The implicit conversion turns a null exception into Nothing rather than a present null.
        AccordingException = exception;
    }

    /// <summary>
    /// Creates a new Issue of <see cref="Severity.Info"/>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static Issue Info(IssueId id, string message) => new(id, Severity.Info, message);

    /// <summary>
    /// Creates a new Issue of <see cref="Severity.Warning"/>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static Issue Warning(IssueId id, string message) => new(id, Severity.Warning, message);

    public static Issue Warning(IssueId id, string message, Exception exception) => new(id, Severity.Warning, message, exception);

    /// <summary>
    /// Creates a new Issue of <see cref="Severity.Error"/>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static Issue Error(IssueId id, string message) => new(id, Severity.Error, message);

    public static Issue Error(IssueId id, string message, Exception exception) => new(id, Severity.Error, message, exception);

    /// <summary>
    /// Creates a new Issue of <see cref="Severity.Fatal"/>
    /// </summary>
    /// <param name="id"></param>
    /// <param name="message"></param>
    /// <returns></returns>
    public static Issue Fatal(IssueId id, string message) => new(id, Severity.Fatal, message);

    public static Issue Fatal(IssueId id, string message, Exception exception) => new(id, Severity.Fatal, message, exception);
}
