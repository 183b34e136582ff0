/*
 * Builds documents from headers, text, images, lists, tables and code blocks, then checks both the
 * exact Markdown and the HTML that Markdig renders from it. Tests cover escaping that keeps table
 * cells, nested list items and code inside their blocks. They also check that table-of-contents
 * anchors match the ids Markdig generates with GitHub-style auto identifiers, including duplicate
 * headers and headers with emoji or angle brackets.
 */
using System.Text.RegularExpressions;
using Calsavex.Documentation.Document;
using Calsavex.Documentation.Document.Builder;
using Calsavex.Documentation.Document.Elements;
using Markdig;

namespace Calsavex.Documentation.Document.Tests;

public class DocumentMarkdownTests
{
  /// <summary>
  /// The documentation's Markdown goes to HTML (and PDF) through Markdig, as the generator does.
  /// </summary>
  private static string ToHtml(string markdown) =>
    Markdown.ToHtml(markdown, new MarkdownPipelineBuilder().UseAdvancedExtensions().Build());

  [Fact]
  public void DocumentOfAllElementsRendersMarkdown()
  {
    // Elements go into a paragraph, the paragraph into a page, and the page into the document.
    // ToString renders all of it as Markdown with "\n" line endings.
    var paragraph = new ParagraphBuilder();
    paragraph.AddDocumentElement(Header.Create(2, "Plant 'P1'"));
    paragraph.AddDocumentElement(TextElement.Create("**Valve** 'Out'\r\n  - Display Text = Open\r\n"));
    // The backslash path becomes a forward-slash link in the Markdown.
    paragraph.AddDocumentElement(Image.Create(@"Resource\Image\Plant.png", "Plant"));
    paragraph.AddDocumentElement(ListingBuilder.New().SetHeader(Header.Create(3, "Zones")).AddItems("ZI_Part", "ZC_Clamp").Build());
    paragraph.AddDocumentElement(new TableBuilder().SetHeaders("Type", "Name").AddRow("Input", "ZI_Part").Build());
    paragraph.AddDocumentElement(new SyntaxHighlightTextBuilder().SetHeader(Header.Create(3, "GVL_Plant"))
      .SetLanguage(SyntaxHighlightLanguage.StructuredText).SetText("VAR_GLOBAL\r\n  bStart : BOOL;\r\nEND_VAR\r\n").Build());
    var page = new PageBuilder();
    page.AddDocumentElement(Header.Create(1, "Documentation project P"));
    page.AddDocumentElement(paragraph.Build());

    // The subtitle's HTML passes through as written. The table of contents nests by header level,
    // and the page starts with a page-break div.
    var markdown = new DocumentBuilder().SetTitle("Documentation P").SetSubtitle("<a href=\"https://x.example/\">x</a>")
      .AddTableOfContents().AddPage(page).ToString();

    Assert.Equal("""
      # Documentation P

      <a href="https://x.example/">x</a>

      **Table of Contents**

      - [Documentation project P](#documentation-project-p)
        - [Plant 'P1'](#plant-p1)
          - [Zones](#zones)
          - [GVL_Plant](#gvl_plant)

      <div style="page-break-before: always;"></div>

      # Documentation project P

      ## Plant 'P1'

      **Valve** 'Out'
        - Display Text = Open

      ![Plant](Resource/Image/Plant.png)

      ### Zones

      - ZI_Part
      - ZC_Clamp

      | Type | Name |
      | --- | --- |
      | Input | ZI_Part |

      ### GVL_Plant

      ```iecst
      VAR_GLOBAL
        bStart : BOOL;
      END_VAR
      ```

      """.ReplaceLineEndings("\n"), markdown);
    // The HTML checks prove the image, table and "iecst" code block each render as their own
    // element.
    var html = ToHtml(markdown);
    Assert.Contains("<img src=\"Resource/Image/Plant.png\" alt=\"Plant\" />", html);
    Assert.Contains("<td>ZI_Part</td>", html);
    Assert.Contains("<code class=\"language-iecst\">VAR_GLOBAL\n  bStart : BOOL;\nEND_VAR\n</code>", html);
  }

  [Fact]
  public void TableCellsStayInTheirColumns()
  {
    // The first row has only two cells and is padded to the three headers. The "|" inside a cell
    // must be escaped, and the CRLF inside a cell becomes <br>.
    var table = new TableBuilder().SetHeaders("Property", "Yes / No", "")
      .AddRow("Deterministic states", "✅")
      .AddRow("a | b", "first\r\nsecond", "x")
      .Build();

    var html = ToHtml(table.ToMarkdown());

    Assert.Contains("<td>Deterministic states</td>\n<td>✅</td>\n<td></td>", html);
    Assert.Contains("<td>a | b</td>\n<td>first<br>second</td>\n<td>x</td>", html);
  }

  [Fact]
  public void NestedContentStaysInsideItsBlock()
  {
    // Tab-indented bullets inside an item become a nested list, and an item that starts with CRLF
    // still renders as one item. The code text holds a ``` line that must stay content. Without a
    // language, the block is tagged "language-text".
    var listing = ListingBuilder.New().AddItems("Is coupled with:\r\n\t* Bit control\r\n\t* safety rules", "\r\n→ blue marking").Build();
    var code = new SyntaxHighlightTextBuilder().SetText("a\n```\nb").Build();

    var listingHtml = ToHtml(listing.ToMarkdown());
    var codeHtml = ToHtml(code.ToMarkdown());

    Assert.Contains("<ul>\n<li>Is coupled with:\n<ul>\n<li>Bit control</li>\n<li>safety rules</li>\n</ul>\n</li>\n<li>→ blue marking</li>\n</ul>", listingHtml);
    Assert.Equal("<pre><code class=\"language-text\">a\n```\nb\n</code></pre>\n", codeHtml);
  }

  [Fact]
  public void TableOfContentsNestsAndLinksEveryHeader()
  {
    var page = new PageBuilder();
    // Levels 1, 3, 2, 2, 2, 1 are used. The level-3 header sits one step under the level-1 header,
    // the duplicate "Cmz" gets "-1", the leading space is trimmed and "<" is escaped as "\<". The
    // second "Documentation P" gets "-1" because the title already uses "documentation-p".
    foreach (var (level, text) in new[] { (1, "Bridelor Structure"), (3, "🔷1. Structural overview"), (2, "Cmz"), (2, "Cmz"), (2, " Program <SequenceName>"), (1, "Documentation P") })
    {
      page.AddDocumentElement(Header.Create(level, text));
    }

    var markdown = new DocumentBuilder().SetTitle("Documentation P").AddTableOfContents().AddPage(page).ToString();

    Assert.Contains("""
      - [Bridelor Structure](#bridelor-structure)
        - [🔷1. Structural overview](#1-structural-overview)
        - [Cmz](#cmz)
        - [Cmz](#cmz-1)
        - [Program \<SequenceName>](#program-sequencename)
      - [Documentation P](#documentation-p-1)
      """.ReplaceLineEndings("\n"), markdown);
    // Rendering with GitHub auto identifiers and finding an id for every href proves each
    // table-of-contents link lands on a header.
    var html = Markdown.ToHtml(markdown, new MarkdownPipelineBuilder().UseAutoIdentifiers(Markdig.Extensions.AutoIdentifiers.AutoIdentifierOptions.GitHub).Build());
    foreach (Match link in Regex.Matches(html, "href=\"#([^\"]+)\""))
    {
      Assert.Contains($"id=\"{link.Groups[1].Value}\"", html);
    }
    Assert.Contains("<h2 id=\"program-sequencename\">Program &lt;SequenceName&gt;</h2>", html);
  }
}
