/*
 * Represents one recorded output error with its id, message, page and severity, stamped with the
 * local time at creation. Errors sort by time stamp, then by severity, then by message text.
 */
namespace GarreZa.Features.Output.Model;

internal class OutputError : IComparable<OutputError>, IComparable
{
    public DateTime TimeStamp { get; } = DateTime.Now;

    public OutputErrorId Id { get; internal init; }

    public string Message { get; internal init; } = string.Empty;

    public Guid PageId { get; internal init; } = Guid.Empty;

    public ErrorSeverity Severity { get; internal init; }

    public int CompareTo(OutputError other)
    {
        var result = TimeStamp.CompareTo(other.TimeStamp);

        if (result != 0) return result;

        // The operands are swapped, so at equal time stamps the larger Severity value sorts first.
        result = other.Severity.CompareTo(Severity);

        if (result != 0) return result;

        return Message.CompareTo(other.Message);
    }

    /// <summary>
    /// Any non-OutputError argument throws instead of being ordered.
    /// </summary>
    public int CompareTo(object obj) => obj is not OutputError other ? throw new ArgumentException($"Can only compare '{nameof(OutputError)}' types with '{nameof(OutputError)}' types.") : CompareTo(other);

    public override bool Equals(object obj)
        => obj is OutputError other &&
           Id == other.Id &&
           TimeStamp == other.TimeStamp &&
           PageId == other.PageId &&
           Severity == other.Severity &&
           Message == other.Message;

    /// <summary>
    /// Hashing only Id is consistent with Equals, because equal errors always share an Id.
    /// </summary>
    public override int GetHashCode() => Id.GetHashCode();

    public override string ToString() => Message;
}
