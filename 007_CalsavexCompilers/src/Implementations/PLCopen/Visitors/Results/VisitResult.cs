/*
 * Holds one visit's value together with its diagnostics, sorted into errors, warnings and messages
 * by their severity. The lists are created lazily, so a result with nothing reported allocates
 * none. AddMessagesFrom merges a nested visit's diagnostics into the current result without
 * touching its value.
 */
using Calsavex.Compilers.Implementations.PLCopen.Errors;
using Calsavex.Compilers.PLCopen;

namespace Calsavex.Compilers.Implementations.PLCopen.Visitors.Results;

internal struct VisitResult<T> : IVisitResult<T>
{
    /// <summary>
    /// Stays null until the first entry. Because this is a struct, a copy taken before then won't
    /// see later entries, while copies taken afterwards share the same list.
    /// </summary>
    private List<IParseError>? _errors;
    private List<IParseError>? _warnings;
    private List<IParseError>? _messages;
    private T _result;

    public VisitResult()
    {
        _errors = null;
        _warnings = null;
        _messages = null;
        _result = default;
        HasValue = false;
    }

    public VisitResult(T value)
    {
        _errors = null;
        _warnings = null;
        _messages = null;
        _result = default;
        _result = value;
        // HasValue tracks whether the value is non-null. For a reference T such as IType, passing
        // null gives a result with no value.
        HasValue = value is not null;
    }

    public bool HasValue { get; private set; }

    public T Value
    {
        readonly get => _result;
        set
        {
            _result = value;
            // Assigning null clears HasValue, which is how a visit reports that it found nothing.
            HasValue = _result != null;
        }
    }

    /// <summary>
    /// Never null: an empty sequence stands in for a list that hasn't been created yet.
    /// </summary>
    public readonly IEnumerable<IParseError> Errors
        => _errors ?? Enumerable.Empty<IParseError>();

    public readonly IEnumerable<IParseError> Warnings
        => _warnings ?? Enumerable.Empty<IParseError>();

    public readonly IEnumerable<IParseError> Messages
        => _messages ?? Enumerable.Empty<IParseError>();

    public void Add(IParseError error)
    {
        // Each entry is filed by its severity. An unknown severity throws rather than being
        // silently dropped.
        switch (error.Severity)
        {
            case ErrorSeverity.Error:
                _errors ??= new List<IParseError>();
                _errors.Add(error);
                break;
            case ErrorSeverity.Warning:
                _warnings ??= new List<IParseError>();
                _warnings.Add(error);
                break;
            case ErrorSeverity.Message:
                _messages ??= new List<IParseError>();
                _messages.Add(error);
                break;
            default:
                throw new UnexpectedEnumValueException<ErrorSeverity>(error.Severity);
        }
    }

    /// <summary>
    /// Copies only diagnostics and leaves this result's Value and HasValue unchanged. A list is
    /// created only for a kind the other result actually has.
    /// </summary>
    public void AddMessagesFrom(IVisitResult other)
    {
        if (other.Errors.Any())
        {
            _errors ??= new List<IParseError>();
            _errors.AddRange(other.Errors);
        }

        if (other.Warnings.Any())
        {
            _warnings ??= new List<IParseError>();
            _warnings.AddRange(other.Warnings);
        }

        if (other.Messages.Any())
        {
            _messages ??= new List<IParseError>();
            _messages.AddRange(other.Messages);
        }
    }
}
