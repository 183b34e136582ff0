namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// A bullet list under an optional header.
  /// </summary>
  internal sealed class Listing(Header header, IReadOnlyList<string> items) : IDocumentElement
  {
    public IEnumerable<Header> Headers => header is null ? [] : [header];

    /// <summary>
    /// An item's blank lines around it are dropped, so that its text stays on the item's line.
    /// </summary>
    public string ToMarkdown() => MarkdownText.Join([
      header?.ToMarkdown() ?? "",
      string.Join("\n", items.Select(item => "- " + MarkdownText.Block(item)))]);
  }
}
