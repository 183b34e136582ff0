namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// The rules that join elements into one Markdown text.
  /// </summary>
  internal static class MarkdownText
  {
    /// <summary>
    /// Gives "\n" line ends and drops the blank lines and trailing spaces around the text.
    /// </summary>
    internal static string Block(string text) => text.ReplaceLineEndings("\n").TrimEnd().TrimStart('\n');

    /// <summary>
    /// Separates the blocks by one blank line, so that each stays a Markdown block of its own;
    /// empty blocks are left out.
    /// </summary>
    internal static string Join(IEnumerable<string> blocks) => string.Join("\n\n", blocks.Where(block => block.Length > 0));

    internal static string Join(IEnumerable<IDocumentElement> elements) => Join(elements.Select(element => element.ToMarkdown()));
  }
}
