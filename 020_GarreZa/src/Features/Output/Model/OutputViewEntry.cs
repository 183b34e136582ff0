/*
 * Holds one immutable line of output-view text tagged with its kind. The constructor is private,
 * so entries come only from the static factories. Two entries are equal when both kind and text
 * match, so duplicate lines compare equal.
 */
namespace GarreZa.Features.Output.Model;

public class OutputViewEntry
{
    private OutputViewEntry(OutputViewEntryType outputViewEntryType, string text)
    {
        OutputViewEntryType = outputViewEntryType;
        Text = text;
    }

    public OutputViewEntryType OutputViewEntryType { get; }

    public string Text { get; }

    public override bool Equals(object? obj) => obj is OutputViewEntry other && OutputViewEntryType == other.OutputViewEntryType && Text == other.Text;

    /// <summary>
    /// Combines exactly the fields Equals uses, so equal entries hash alike.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(OutputViewEntryType, Text);

    public static OutputViewEntry Info(string text) => new(OutputViewEntryType.Info, text);

    public static OutputViewEntry Warning(string text) => new(OutputViewEntryType.Warning, text);

    public static OutputViewEntry Error(string text) => new(OutputViewEntryType.Error, text);

    public static OutputViewEntry FatalError(string text) => new(OutputViewEntryType.FatalError, text);

    public static OutputViewEntry Debug(string text) => new(OutputViewEntryType.Debug, text);

    public static OutputViewEntry Link(string text) => new(OutputViewEntryType.Link, text);

    /// <summary>
    /// Covers the case where the entry kind is chosen at runtime rather than fixed by a named
    /// factory.
    /// </summary>
    public static OutputViewEntry Create(OutputViewEntryType outputViewEntryType, string text) => new(outputViewEntryType, text);
}
