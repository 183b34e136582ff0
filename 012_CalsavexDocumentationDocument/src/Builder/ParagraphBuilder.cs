using Calsavex.Documentation.Document.Elements;

namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Collects the elements of a paragraph; each is written as a Markdown block of its own.
  /// </summary>
  public class ParagraphBuilder
  {
    private readonly List<IDocumentElement> _elements = [];

    public void AddDocumentElement(IDocumentElement element) => _elements.Add(element);

    public IDocumentElement Build() => new ElementGroup([.. _elements]);
  }
}
