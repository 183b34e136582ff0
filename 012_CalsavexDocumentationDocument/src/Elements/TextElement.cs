namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// Text that is already Markdown (bold marks, list lines, fenced diagrams, HTML) and is written
  /// as it is.
  /// </summary>
  public sealed class TextElement : IDocumentElement
  {
    private TextElement(string text)
    {
      Text = text;
    }

    public string Text { get; }

    public IEnumerable<Header> Headers => [];

    public static TextElement Create(string text) => new(text);

    public string ToMarkdown() => MarkdownText.Block(Text);
  }
}
