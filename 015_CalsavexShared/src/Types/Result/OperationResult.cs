using Calsavex.Shared.Types.IssueHandling;

namespace Calsavex.Shared.Types.Result;

/// <summary>
/// Represents the result of an operation that might have issues (warnings, errors etc.).
/// </summary>
/// <typeparam name="T">The object of the operation result.</typeparam>
public class OperationResult<T>
{
    /// <summary>
    /// Gets the issues raised by the executed operation.
    /// </summary>
    public IReadOnlyList<Issue> Issues { get; internal set; }

    /// <summary>
    /// Gets the operation result value.
    /// </summary>
    public T Value { get; }

    /// <summary>
    /// Private so instances come only from Create. The Issues setter stays internal to this
    /// assembly.
    /// </summary>
    private OperationResult(T value, List<Issue> issues)
    {
        Value = value;
        Issues = issues;
    }

    /// <summary>
    /// Create a new operation result.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="issues"></param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException"></exception>
    public static OperationResult<T> Create(T value, IEnumerable<Issue> issues)
    {
        // Only this overload rejects a null value. Create(T) passes its value through without a
        // check.
        ArgumentNullException.ThrowIfNull(value);
        ArgumentNullException.ThrowIfNull(issues);

        // ToList copies the issues, so later changes to the caller's sequence do not show up in
        // Issues.
        return new OperationResult<T>(value, issues.ToList());
    }

    /// <summary>
    /// Create a new operation result.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static OperationResult<T> Create(T value) => new(value, []);
}
