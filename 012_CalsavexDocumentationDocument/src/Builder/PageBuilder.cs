namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Collects the elements of a page as a paragraph does. A page added to a document starts a new
  /// printed page; a built page added to another page is written in line.
  /// </summary>
  public class PageBuilder : ParagraphBuilder
  {
    /// <summary>
    /// The page as Markdown.
    /// </summary>
    public override string ToString() => Build().ToMarkdown();
  }
}
