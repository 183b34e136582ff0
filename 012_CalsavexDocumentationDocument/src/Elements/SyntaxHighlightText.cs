using System.Text.RegularExpressions;

namespace Calsavex.Documentation.Document.Elements
{
  /// <summary>
  /// A fenced code block under an optional header, tagged with its language for highlighting.
  /// </summary>
  internal sealed class SyntaxHighlightText(Header header, SyntaxHighlightLanguage language, string text) : IDocumentElement
  {
    public IEnumerable<Header> Headers => header is null ? [] : [header];

    /// <summary>
    /// The code is kept as written. The fence is longer than any backtick run in the code, so the
    /// code cannot close it.
    /// </summary>
    public string ToMarkdown()
    {
      var code = text.ReplaceLineEndings("\n").TrimEnd('\n');
      var fence = new string('`', Math.Max(3, Regex.Matches(code, "`+").Select(run => run.Length + 1).DefaultIfEmpty(0).Max()));
      return MarkdownText.Join([header?.ToMarkdown() ?? "", $"{fence}{Tag(language)}\n{code}\n{fence}"]);
    }

    private static string Tag(SyntaxHighlightLanguage language) => language switch
    {
      SyntaxHighlightLanguage.CSharp => "csharp",
      SyntaxHighlightLanguage.StructuredText => "iecst",
      _ => "text",
    };
  }
}
