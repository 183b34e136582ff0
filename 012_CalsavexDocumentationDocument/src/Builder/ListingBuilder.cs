/*
 * Collects bullet items and an optional header through chained calls that each return the same
 * builder, then turns them into a Listing element; ToString builds one and returns its Markdown.
 */
using Calsavex.Documentation.Document.Elements;

namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Builds a bullet list with an optional header.
  /// </summary>
  public class ListingBuilder
  {
    private readonly List<string> _items = [];
    private Header _header;

    public static ListingBuilder New() => new();

    public ListingBuilder SetHeader(Header header)
    {
      _header = header;
      return this;
    }

    public ListingBuilder AddItem(string item)
    {
      _items.Add(item);
      return this;
    }

    public ListingBuilder AddItems(params string[] items)
    {
      _items.AddRange(items);
      return this;
    }

    /// <summary>
    /// The items are copied here, so items added afterwards do not reach a listing already built;
    /// an unset header means the listing has none.
    /// </summary>
    public IDocumentElement Build() => new Listing(_header, [.. _items]);

    /// <summary>
    /// The listing as Markdown.
    /// </summary>
    public override string ToString() => Build().ToMarkdown();
  }
}
