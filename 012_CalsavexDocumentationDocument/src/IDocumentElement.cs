namespace Calsavex.Documentation.Document
{
  /// <summary>
  /// One part of a document: a header, a text, an image, or a built listing, table, code block,
  /// paragraph or page.
  /// </summary>
  public interface IDocumentElement
  {
    /// <summary>
    /// The headers this element shows, in document order; the table of contents lists them.
    /// </summary>
    IEnumerable<Header> Headers { get; }

    /// <summary>
    /// The element as one Markdown block with "\n" line ends and no blank lines around it; empty
    /// when it shows nothing.
    /// </summary>
    string ToMarkdown();
  }
}
