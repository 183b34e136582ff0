using Calsavex.Documentation.Document.Elements;

namespace Calsavex.Documentation.Document.Builder
{
  /// <summary>
  /// Builds a whole Markdown document: title, subtitle, an optional table of contents, then the
  /// pages, each starting a new printed page.
  /// </summary>
  public class DocumentBuilder
  {
    /// <summary>
    /// Markdown has no pages; this HTML passes through to the HTML and PDF forms and starts a
    /// printed page there.
    /// </summary>
    private const string PageBreak = "<div style=\"page-break-before: always;\"></div>";

    private readonly List<IDocumentElement> _pages = [];
    private string _title;
    private string _subtitle;
    private bool _tableOfContents;

    public DocumentBuilder SetTitle(string title)
    {
      _title = title;
      return this;
    }

    /// <summary>
    /// The subtitle is Markdown (or HTML) and is written as it is.
    /// </summary>
    public DocumentBuilder SetSubtitle(string subtitle)
    {
      _subtitle = subtitle;
      return this;
    }

    /// <summary>
    /// Lists the headers of all pages below the title, whenever the pages are added.
    /// </summary>
    public DocumentBuilder AddTableOfContents()
    {
      _tableOfContents = true;
      return this;
    }

    public DocumentBuilder AddPage(PageBuilder page)
    {
      _pages.Add(page.Build());
      return this;
    }

    /// <summary>
    /// The document as Markdown.
    /// </summary>
    public override string ToString()
    {
      var title = _title is null ? null : Header.Create(1, _title);
      var blocks = new List<string> { title?.ToMarkdown() ?? "", MarkdownText.Block(_subtitle ?? "") };
      if (_tableOfContents)
      {
        blocks.Add(TableOfContents(title));
      }
      foreach (var page in _pages.Select(page => page.ToMarkdown()).Where(page => page.Length > 0))
      {
        if (blocks.Any(block => block.Length > 0))
        {
          blocks.Add(PageBreak);
        }
        blocks.Add(page);
      }
      return MarkdownText.Join(blocks) + "\n";
    }

    /// <summary>
    /// A nested list of links to the headers. A list level is one deeper than the one above at
    /// most, so a skipped header level still nests. The links use the anchors Markdown viewers
    /// give headers: the trimmed text in lower case without punctuation, spaces as hyphens, and "-1",
    /// "-2"... for a text that came before, the title included.
    /// </summary>
    private string TableOfContents(Header title)
    {
      var headers = _pages.SelectMany(page => page.Headers).ToList();
      if (headers.Count == 0)
      {
        return "";
      }
      var anchors = new Dictionary<string, int>();
      if (title is not null)
      {
        Anchor(title.Text, anchors);
      }
      var top = headers.Min(header => header.Level);
      var depth = -1;
      var lines = new List<string> { "**Table of Contents**", "" };
      foreach (var header in headers)
      {
        depth = Math.Min(header.Level - top, depth + 1);
        lines.Add($"{new string(' ', 2 * depth)}- [{header.EscapedText}](#{Anchor(header.Text, anchors)})");
      }
      return string.Join("\n", lines);
    }

    private static string Anchor(string text, Dictionary<string, int> anchors)
    {
      var anchor = string.Concat(text.Trim().ToLowerInvariant()
        .Where(c => char.IsLetterOrDigit(c) || c is '-' or '_' or ' ')
        .Select(c => c == ' ' ? '-' : c));
      anchors.TryGetValue(anchor, out var count);
      anchors[anchor] = count + 1;
      return count == 0 ? anchor : $"{anchor}-{count}";
    }
  }
}
