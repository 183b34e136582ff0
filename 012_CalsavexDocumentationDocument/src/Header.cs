namespace Calsavex.Documentation.Document
{
  /// <summary>
  /// A Markdown heading of plain text, level 1 to 6.
  /// </summary>
  public sealed class Header : IDocumentElement
  {
    private Header(int level, string text)
    {
      Level = level;
      Text = text;
    }

    public int Level { get; }

    public string Text { get; }

    public IEnumerable<Header> Headers => [this];

    public static Header Create(int level, string text) => new(level, text);

    /// <summary>
    /// The trimmed text with "&lt;" escaped, so that a placeholder such as "&lt;SequenceName&gt;" shows
    /// and is not read as an HTML tag.
    /// </summary>
    internal string EscapedText => Text.Trim().Replace("<", "\\<");

    public string ToMarkdown() => $"{new string('#', Level)} {EscapedText}";
  }
}
