/*
 * Lays out a project documentation PDF with PdfSharpCore: a cover sheet, a table of contents built
 * from a tree of sections, text pages with a header, and page footers. Callers describe a
 * section's page layout in DocInfo and gather the pages they draw into DocumentHirarchyTree nodes.
 * DrawTableOfContent then inserts its pages behind the cover sheet and reads each section's page
 * number from the document's current page order, so it must run after the section pages exist.
 * Margins are handled everywhere as four values in the order left, top, right, bottom. DrawFooter
 * writes whatever page number and count its caller passes.
 */
using PdfSharpCore;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace Bridelor.Core
{
    /// <summary>Layout of the pages of one section of a PDF documentation.</summary>
    public class DocInfo
    {
        /// <param name="margins">Left, top, right and bottom margin in points.</param>
        public DocInfo(IEnumerable<int> margins)
        {
            // ToList enumerates the margins once. Every drawing method indexes the result as [0]
            // left, [1] top, [2] right and [3] bottom, so at least four values are required.
            Margins = margins.ToList();
        }

        public IEnumerable<int> Margins { get; }
        public PageSize PageSize { get; set; } = PageSize.A4;
        public PageOrientation PageOrientation { get; set; } = PageOrientation.Portrait;

        /// <summary>Text of the page header, e.g. the path of the documented item.</summary>
        public string HeaderText { get; set; } = string.Empty;
    }

    /// <summary>A section of a PDF documentation: its pages and its sub-sections, as listed in the table of contents.</summary>
    public class DocumentHirarchyTree
    {
        public DocumentHirarchyTree()
        {
        }

        public DocumentHirarchyTree(List<PdfPage> pages)
        {
            // A null list leaves the section without pages of its own; FirstPage then looks
            // through its children.
            Pages = pages ?? new List<PdfPage>();
        }

        /// <summary>
        /// A null or empty name keeps the node out of the table of contents, and its children are
        /// listed at its own depth.
        /// </summary>
        public string GroupName { get; set; }
        public List<PdfPage> Pages { get; } = new();
        public List<DocumentHirarchyTree> Children { get; } = new();
    }

    /// <summary>Drawing of the project documentation: cover sheet, table of contents, headers, footers and text pages.</summary>
    public static class BridelorPdf
    {
        public const string DefaultFontFamily = "Arial";
        public const double DefaultHeaderHeight = 30;
        public const double DefaultFooterHeight = 20;
        private const double LineHeight = 14;

        /// <summary>
        /// For example, 180 gives π and 90 gives π/2.
        /// </summary>
        public static double DegreeInRad(double degree) => degree * Math.PI / 180;

        /// <summary>Point of a cubic Bezier curve (four control points) at t (0..1).</summary>
        public static XPoint GetPointOnBezier(IList<XPoint> points, double t)
        {
            // This is the Bernstein form: t = 0 gives points[0], t = 1 gives points[3], and t =
            // 0.5 gives (p0 + 3·p1 + 3·p2 + p3) / 8. At least four points are required.
            var u = 1 - t;
            double Blend(Func<XPoint, double> c) => u * u * u * c(points[0]) + 3 * u * u * t * c(points[1]) + 3 * u * t * t * c(points[2]) + t * t * t * c(points[3]);
            return new XPoint(Blend(p => p.X), Blend(p => p.Y));
        }

        /// <summary>Breaks a text at spaces into lines no wider than maxWidth (a longer word stays on its own line).</summary>
        public static List<string> SplitString(string text, double maxWidth, XGraphics gfx, XFont font)
        {
            var lines = new List<string>();
            var line = string.Empty;
            foreach (var word in (text ?? string.Empty).Split(' '))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                // The width test is skipped while the line is empty, so the first word of each
                // line is always taken, even when it alone is wider than maxWidth. Example: with
                // room for "aa bb" only, "aa bb cc" yields "aa bb" and "cc".
                if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > maxWidth)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                {
                    line = candidate;
                }
            }

            // The last line is always added, so null or empty text gives one empty line.
            lines.Add(line);
            return lines;
        }

        /// <summary>Font style of a UI font style value (its name: Normal, Italic or Oblique).</summary>
        public static XFontStyle XFontStyleFromWinFontStyle(object fontStyle) =>
            fontStyle?.ToString() is "Italic" or "Oblique" ? XFontStyle.Italic : XFontStyle.Regular;

        public static PdfPage DrawBridelorCoverSheet(PdfDocument document, int[] margins, string projectName)
        {
            // The cover sheet is appended at the end of the document; DrawTableOfContent expects
            // it as page 0, so it is drawn first.
            var page = document.AddPage();
            using var gfx = XGraphics.FromPdfPage(page);
            // The area is the page inside the margins. The project name is centred in it, the
            // subtitle 30 points below its middle, and the date, in the current culture's short
            // format, along its bottom.
            var area = new XRect(margins[0], margins[1], page.Width - margins[0] - margins[2], page.Height - margins[1] - margins[3]);
            gfx.DrawString(projectName ?? string.Empty, new XFont(DefaultFontFamily, 28, XFontStyle.Bold), XBrushes.Black, area, XStringFormats.Center);
            gfx.DrawString("Project documentation", new XFont(DefaultFontFamily, 14), XBrushes.DarkSlateGray,
                new XRect(area.X, area.Y + area.Height / 2 + 30, area.Width, 20), XStringFormats.Center);
            gfx.DrawString(DateTime.Now.ToString("d"), new XFont(DefaultFontFamily, 10), XBrushes.DarkSlateGray,
                new XRect(area.X, area.Bottom - 20, area.Width, 20), XStringFormats.Center);
            return page;
        }

        public static void DrawBridelorHeader(PdfPage page, DocInfo docInfo)
        {
            using var gfx = XGraphics.FromPdfPage(page);
            var margins = docInfo.Margins.ToList();
            var top = margins[1];
            // The text sits in a band DefaultHeaderHeight - 8 points high below the top margin,
            // with the rule at DefaultHeaderHeight - 6. Example: a top margin of 40 gives a text
            // band from 40 to 62 and a line at y 64.
            gfx.DrawString(docInfo.HeaderText ?? string.Empty, new XFont(DefaultFontFamily, 10, XFontStyle.Bold), XBrushes.Black,
                new XRect(margins[0], top, page.Width - margins[0] - margins[2], DefaultHeaderHeight - 8), XStringFormats.CenterLeft);
            gfx.DrawLine(XPens.DarkSlateGray, margins[0], top + DefaultHeaderHeight - 6, page.Width - margins[2], top + DefaultHeaderHeight - 6);
        }

        /// <summary>Writes "Page n of m" at the bottom right of the page.</summary>
        public static void DrawFooter(PdfPage page, int pageNumber, int pageCount, int marginBottom, int marginRight)
        {
            using var gfx = XGraphics.FromPdfPage(page);
            // The box runs from x 0 to the right margin and ends at the bottom margin, so
            // right-aligned text ends at the right margin just above the bottom margin.
            var rect = new XRect(0, page.Height - marginBottom - DefaultFooterHeight, page.Width - marginRight, DefaultFooterHeight);
            gfx.DrawString($"Page {pageNumber} of {pageCount}", new XFont(DefaultFontFamily, 8), XBrushes.DarkSlateGray, rect, XStringFormats.CenterRight);
        }

        /// <summary>
        /// Inserts the table of contents after the cover sheet (page 0): one line per section of the tree with the
        /// number of its first page, counted from the first contents page as 1.
        /// </summary>
        public static List<PdfPage> DrawTableOfContent(PdfDocument document, DocumentHirarchyTree tree, int[] margins)
        {
            var entries = new List<(int Depth, DocumentHirarchyTree Node)>();
            // Example: an unnamed root with child A, which has child B, lists A at depth 0 and B
            // at depth 1.
            void Collect(DocumentHirarchyTree node, int depth)
            {
                if (node == null) return;
                if (!string.IsNullOrEmpty(node.GroupName)) entries.Add((depth, node));
                foreach (var child in node.Children) Collect(child, string.IsNullOrEmpty(node.GroupName) ? depth : depth + 1);
            }

            Collect(tree, 0);
            // The usable height is the first page's height (842 when the document has none) minus
            // margins, header and footer, divided into whole lines, less two. Example: height 842
            // with top and bottom margins of 40 gives 712 / 14 = 50 lines, so 48 entries per page.
            var linesPerPage = Math.Max(1, (int)((document.Pages.Count > 0 ? document.Pages[0].Height : 842) - margins[1] - margins[3] - DefaultHeaderHeight - DefaultFooterHeight) / (int)LineHeight - 2);
            // This is a ceiling division with at least one page even without entries: 100 entries
            // at 48 per page give 3 pages.
            var tocPageCount = Math.Max(1, (entries.Count + linesPerPage - 1) / linesPerPage);
            var tocPages = new List<PdfPage>();
            for (int i = 0; i < tocPageCount; i++)
            {
                // Index 1 + i places the contents pages in order right after page 0; Math.Min
                // keeps the index inside a document with fewer pages.
                tocPages.Add(document.InsertPage(Math.Min(1 + i, document.PageCount)));
            }

            var font = new XFont(DefaultFontFamily, 10);
            for (int p = 0; p < tocPages.Count; p++)
            {
                var page = tocPages[p];
                // The header draws through its own graphics object, which is disposed before this
                // page's gfx is opened.
                DrawBridelorHeader(page, new DocInfo(margins) { HeaderText = "Table of contents" });
                using var gfx = XGraphics.FromPdfPage(page);
                var y = margins[1] + DefaultHeaderHeight + LineHeight;
                foreach (var (depth, node) in entries.Skip(p * linesPerPage).Take(linesPerPage))
                {
                    var first = FirstPage(node);
                    // Indexes are read after the contents pages are inserted, so they count those
                    // pages. With the cover at index 0, the zero-based index equals the number
                    // counted from the first contents page as 1. A section with no pages anywhere
                    // in its subtree gets no number.
                    var number = first == null ? string.Empty : IndexOf(document, first).ToString();
                    // Each depth level indents the entry by 15 points.
                    var x = margins[0] + depth * 15;
                    gfx.DrawString(node.GroupName, font, XBrushes.Black, x, y);
                    // The number is right-aligned in a box one line high, from the entry's x to
                    // the right margin, ending 3 points below the baseline y.
                    gfx.DrawString(number, font, XBrushes.Black, new XRect(x, y - LineHeight + 3, page.Width - margins[2] - x, LineHeight), XStringFormats.CenterRight);
                    y += LineHeight;
                }
            }

            return tocPages;
        }

        /// <summary>Writes lines of text on as many pages as needed, each with the header of docInfo.</summary>
        internal static List<PdfPage> DrawTextPages(PdfDocument document, DocInfo docInfo, IEnumerable<string> lines)
        {
            var pages = new List<PdfPage>();
            var margins = docInfo.Margins.ToList();
            var font = new XFont(DefaultFontFamily, 10);
            XGraphics gfx = null;
            PdfPage page = null;
            double y = 0;
            // DefaultIfEmpty makes an empty list still produce one page with its header.
            foreach (var line in lines.DefaultIfEmpty(string.Empty))
            {
                // A new page starts once the baseline passes the page height less the bottom
                // margin, footer and one line, which keeps the footer band free. Example: height
                // 842 with a bottom margin of 40 takes lines down to y 768.
                if (page == null || y > page.Height - margins[3] - DefaultFooterHeight - LineHeight)
                {
                    // The previous page's graphics are disposed before the next page is added.
                    gfx?.Dispose();
                    page = document.AddPage();
                    // Size and orientation are set before the header is drawn and before
                    // page.Height is read for the break test.
                    page.Size = docInfo.PageSize;
                    page.Orientation = docInfo.PageOrientation;
                    pages.Add(page);
                    DrawBridelorHeader(page, docInfo);
                    gfx = XGraphics.FromPdfPage(page);
                    y = margins[1] + DefaultHeaderHeight + LineHeight;
                }

                gfx.DrawString(line, font, XBrushes.Black, margins[0], y);
                y += LineHeight;
            }

            // This disposes the last page's graphics. Lines are written as given, not wrapped;
            // SplitString can split them beforehand.
            gfx?.Dispose();
            return pages;
        }

        /// <summary>
        /// The search is depth-first: the node's own first page, otherwise the first page found
        /// under its children in order, or null when the subtree has no pages.
        /// </summary>
        private static PdfPage FirstPage(DocumentHirarchyTree node) => node.Pages.FirstOrDefault() ?? node.Children.Select(FirstPage).FirstOrDefault(p => p != null);

        private static int IndexOf(PdfDocument document, PdfPage page)
        {
            for (int i = 0; i < document.PageCount; i++)
            {
                // Pages are compared by reference, and a page not found in the document yields 0.
                if (document.Pages[i] == page) return i;
            }

            return 0;
        }
    }
}
