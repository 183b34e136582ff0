namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// A built page or paragraph: its elements in the order they were added.
  /// </summary>
  internal sealed class ElementGroup(IReadOnlyList<IDocumentElement> elements) : IDocumentElement
  {
    public IEnumerable<Header> Headers => elements.SelectMany(element => element.Headers);

    public string ToMarkdown() => MarkdownText.Join(elements);
  }
}
