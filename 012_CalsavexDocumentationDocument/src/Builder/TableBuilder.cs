using Calsavex.Documentation.Document.Elements;

namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Builds a table from a header row and rows of cells.
  /// </summary>
  public class TableBuilder
  {
    private readonly List<string[]> _rows = [];
    private string[] _headers = [];

    public TableBuilder SetHeaders(params string[] headers)
    {
      _headers = headers;
      return this;
    }

    public TableBuilder AddRow(params string[] cells)
    {
      _rows.Add(cells);
      return this;
    }

    public IDocumentElement Build() => new Table(_headers, [.. _rows]);
  }
}
