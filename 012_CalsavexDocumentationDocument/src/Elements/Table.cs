namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// A Markdown pipe table.
  /// </summary>
  internal sealed class Table(IReadOnlyList<string> headers, IReadOnlyList<string[]> rows) : IDocumentElement
  {
    public IEnumerable<Header> Headers => [];

    /// <summary>
    /// Every row gets as many cells as the widest row or header, missing cells are empty. A pipe in
    /// a cell is escaped and a line break becomes an HTML break, so that the cell stays one cell.
    /// </summary>
    public string ToMarkdown()
    {
      if (headers.Count == 0 && rows.Count == 0)
      {
        return "";
      }
      var columns = rows.Select(row => row.Length).Append(headers.Count).Max();
      string Row(IEnumerable<string> cells) =>
        $"| {string.Join(" | ", cells.Concat(Enumerable.Repeat("", columns)).Take(columns).Select(Cell))} |";
      var lines = new List<string> { Row(headers), Row(Enumerable.Repeat("---", columns)) };
      lines.AddRange(rows.Select(Row));
      return string.Join("\n", lines);
    }

    private static string Cell(string text) => text.ReplaceLineEndings("<br>").Replace("|", "\\|");
  }
}
