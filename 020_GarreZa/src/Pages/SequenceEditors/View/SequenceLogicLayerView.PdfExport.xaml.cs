/*
 * Renders the diagram's connections and shapes onto one or more PDF pages, and also handles mouse
 * panning and a ribbon command that links two selected steps. ExportToPdf wraps the margins in a
 * DocInfo with a landscape page and passes it to DrawFlowChart. DrawFlowChart scales the diagram
 * by a fixed factor and may enlarge the sheet. It then cuts the scaled drawing into page-sized
 * tiles. For each tile it draws connections (curves, labels, arrowheads) first and shapes
 * (rendered images and text) on top, then whites out the margins and adds the header.
 */
using Calsavex.Wpf.View;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Diagrams.Core;
using PageOrientation = PdfSharpCore.PageOrientation;
using PageSize = PdfSharpCore.PageSize;
using Point = System.Windows.Point;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
{
    private void RadDiagram_MouseUp(object sender, MouseButtonEventArgs e)
    {
        // Clears the tool service's mouse-down flag first and then returns to the pointer tool,
        // ending any pan begun by StartPanTool.
        SetMouseDown(false);
        RadDiagramMain.ActiveTool = MouseTool.PointerTool;
    }

    private void StartPanTool()
    {
        // Nothing happens when the located service is not a ToolService, so IsMouseDown is never
        // set in that case.
        var toolService = RadDiagramMain.ServiceLocator.GetService<IToolService>() as ToolService;
        if (toolService is not null)
        {
            SetMouseDown(true);
            // The cursor position relative to the control is also mapped into diagram coordinates;
            // the panning tool receives both values so the pan starts under the current cursor.
            var positionInDiag = Mouse.GetPosition(RadDiagramMain);
            var position = RadDiagramMain.GetTransformedPoint(positionInDiag);
            // Only the fifth entry of the tool list is used, and only when it is a PanningTool.
            if (toolService.ToolList[4] is PanningTool panningTool)
            {
                panningTool.MouseDown(new PointerArgs(positionInDiag, position, false));
            }
        }
    }

    private void SetMouseDown(bool value)
    {
        var toolService = RadDiagramMain.ServiceLocator.GetService<IToolService>() as ToolService;
        if (toolService is not null)
        {
            toolService.IsMouseDown = value;
        }
    }

    private void RadDiagram_KeyDown(object sender, KeyEventArgs e)
    {
        var key = e.Key;
    }


    #region export as picture

    public DocumentHirarchyTree ExportToPdf(PdfDocument document, int margin)
    {
        // Uses one margin value for all four sides, in the order left, top, right, bottom that
        // DrawFlowChart reads.
        return ExportToPdf(document, new[] { margin, margin, margin, margin });
    }

    public DocumentHirarchyTree ExportToPdf(PdfDocument document, IEnumerable<int> margins)
    {
        // An empty diagram yields null instead of a tree with no pages.
        if (RadDiagramMain.Items.IsEmpty) return null;
        var docInfo = new DocInfo(margins)
        {
            PageOrientation = PageOrientation.Landscape,
            HeaderText = seq.GetDirectory() + "\\LogicLayer",
            PageSize = PageSize.A4
        };

        var docTree = new DocumentHirarchyTree(DrawFlowChart(document, docInfo, RadDiagramMain, true))
        {
            GroupName = "Logic Layer"
        };

        return docTree;
    }

    [SuppressMessage("ReSharper", "LoopCanBeConvertedToQuery")]
    [SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
    public List<PdfPage> DrawFlowChart(
        PdfDocument document, DocInfo docInfo, RadDiagram diagram, bool autoIncreasePageSize = false)
    {
        var items = diagram.DiagramItems();
        if (!items.Any())
            return new List<PdfPage>();

        var stringFormat = new XStringFormat
        {
            LineAlignment = XLineAlignment.Center,
            Alignment = XStringAlignment.Center
        };
        // Margins are read by position: left, top, right, bottom. Fewer than four entries makes
        // ElementAt throw.
        var (marginLeft, marginTop, marginRight, marginBottom) = (docInfo.Margins.ElementAt(0),
                                                                  docInfo.Margins.ElementAt(1),
                                                                  docInfo.Margins.ElementAt(2),
                                                                  docInfo.Margins.ElementAt(3));
        var pages = new List<PdfPage>(8);
        var page = document.AddPage();
        page.Size = docInfo.PageSize;
        page.Orientation = docInfo.PageOrientation;
        pages.Add(page);

        // The drawable area lies inside the margins and below the header band, and its height also
        // leaves room for the footer band.
        var area = new System.Drawing.RectangleF(marginLeft,
                                        (float)(marginTop + BridelorPdf.DefaultHeaderHeight),
                                        (float)page.Width - marginLeft - marginRight,
                                        (float)(page.Height - marginTop - marginBottom - BridelorPdf.DefaultHeaderHeight - BridelorPdf.DefaultFooterHeight));

        // Seeds the bounding box from the first item, then widens it over all items so minX/minY
        // become the origin of the scaled drawing.
        var minX = items.First().Bounds.Left;
        var maxX = items.First().Bounds.Right;
        var minY = items.First().Bounds.Top;
        var maxY = items.First().Bounds.Bottom;

        foreach (var item in items)
        {
            if (item.Bounds.Left < minX) minX = item.Bounds.Left;
            if (item.Bounds.Right > maxX) maxX = item.Bounds.Right;
            if (item.Bounds.Top < minY) minY = item.Bounds.Top;
            if (item.Bounds.Bottom > maxY) maxY = item.Bounds.Bottom;
        }

        // Scale from diagram units to PDF units; every position and size below is (value - min) *
        // factor.
        var factor = 0.6;

        var pageSize = docInfo.PageSize;

        // Each pass steps the enum one value toward A0 (for example A4 to A3, a larger sheet). It
        // recomputes the area until the scaled bounding box fits in both directions or A0 is
        // reached. Sizes outside the A1..A5 range are never changed here.
        while (autoIncreasePageSize && pageSize > PageSize.A0 && pageSize <= PageSize.A5
                                    && (area.Width < (maxX - minX) * factor || area.Height < (maxY - minY) * factor))
        {
            // Only the first page is resized here; the tile loop gives later pages the final
            // pageSize.
            pageSize--;
            page.Size = pageSize;
            page.Orientation = docInfo.PageOrientation;
            area = new System.Drawing.RectangleF(marginLeft,
                                             (float)(marginTop + BridelorPdf.DefaultHeaderHeight),
                                             (float)page.Width - marginLeft - marginRight,
                                             (float)(page.Height - marginTop - marginBottom - BridelorPdf.DefaultHeaderHeight - BridelorPdf.DefaultFooterHeight));
        }

        // Math.Max guards against a zero result, which GetNumberOfNecessarySplits returns when the
        // drawing is less than about 2% of the area.
        var splitsToDrawHorizontaly = Math.Max(1, GetNumberOfNecessarySplits((maxX - minX) * factor, area.Width));
        var splitsToDrawVerticaly = Math.Max(1, GetNumberOfNecessarySplits((maxY - minY) * factor, area.Height));

        // Tiles are laid out row by row, with i as the vertical and j as the horizontal index.
        for (var i = 0; i < splitsToDrawVerticaly; i++)
        {
            for (var j = 0; j < splitsToDrawHorizontaly; j++)
            {
                // The first tile reuses the page created above; every later tile creates a new
                // page and appends it to the list.
                if (i > 0 || j > 0)
                {
                    page = document.AddPage();
                    pages.Add(page);
                    page.Size = pageSize;
                    page.Orientation = docInfo.PageOrientation;
                }

                // Scaled item rectangles are built with the area origin added, so tile (i, j)
                // covers the slice shifted by j area widths and i area heights from that origin.
                var cropArea = new XRect(new XPoint(area.X + j * area.Width, area.Y + i * area.Height),
                                         new XSize(area.Width, area.Height));

                // Shifts this tile's slice back into the page area. Example: area.X 20, width 800,
                // j 1 gives offset -780, so an item 900 units into the scaled drawing lands at
                // 120, inside the margin-bounded area.
                var xOffset = area.Width * -j + area.X;
                var yOffset = area.Height * -i + area.Y;
                var gfx = XGraphics.FromPdfPage(page);
                #region connections

                // Connections are drawn before shapes so that the shapes cover the connection
                // ends.
                foreach (var connection in diagram.Connections)
                {
                    var scaledItemArea = new XRect(
                        new XPoint(area.X + ((connection.Bounds.X - minX) * factor),
                                   area.Y + ((connection.Bounds.Y - minY) * factor)),
                        new XSize(connection.Bounds.Width * factor, connection.Bounds.Height * factor));

                    // Overlap test only; parts outside the tile are later hidden by
                    // OverdrawMargins.
                    if (IsInPage(scaledItemArea, cropArea))
                    {
                        if (connection is RadDiagramConnection radItemConnection)
                        {
                            var points = radItemConnection.AllPoints();
                            // Only connections with exactly four points are drawn. They are
                            // treated as a cubic Bezier: start, two control points, end.
                            if (points.Count() != 4)
                                continue;
                            var pointList = points.Select(point => new XPoint(xOffset + ((point.X - minX) * factor),
                                                                              yOffset + ((point.Y - minY) * factor))).ToList();

                            // The end angle points from the last control point to the end point;
                            // the start angle points from the first control point back to the
                            // start point.
                            var angleend = AngleInDegreesFrom2Points(pointList[3], pointList[2]);
                            var anglestart = AngleInDegreesFrom2Points(pointList[0], pointList[1]);
                            var targcapWidth = radItemConnection.TargetCapSize.Width * factor;
                            var pen = XPens.DarkSlateGray;
                            // Pulls the curve's end back by half the arrowhead width along its
                            // direction. Example: angle 0 and width 10 move the end 5 units left,
                            // so the line stops inside the head.
                            pointList[3] = new XPoint(pointList[3].X - Math.Cos(BridelorPdf.DegreeInRad(angleend)) * targcapWidth / 2,
                                                      pointList[3].Y - Math.Sin(BridelorPdf.DegreeInRad(angleend)) * targcapWidth / 2);
                            // When either tangent is not axis-aligned, each control point is
                            // pushed three cap widths further from its own end point along the
                            // same line.
                            if (angleend % 90 != 0 || anglestart % 90 != 0)
                            {
                                pointList[2] = new XPoint(pointList[2].X - Math.Cos(BridelorPdf.DegreeInRad(angleend)) * targcapWidth * 3,
                                                          pointList[2].Y - Math.Sin(BridelorPdf.DegreeInRad(angleend)) * targcapWidth * 3);
                                pointList[1] = new XPoint(pointList[1].X - Math.Cos(BridelorPdf.DegreeInRad(anglestart)) * targcapWidth * 3,
                                                          pointList[1].Y - Math.Sin(BridelorPdf.DegreeInRad(anglestart)) * targcapWidth * 3);
                            }

                            gfx.DrawBezier(pen, pointList[0], pointList[1], pointList[2], pointList[3]);

                            #region connection label
                            if (radItemConnection.Content is RadButton { Content: string title } radButton)
                            {
                                var font = new XFont(
            BridelorPdf.DefaultFontFamily,
                                    (int)(radButton.FontSize * factor),
                                    BridelorPdf.XFontStyleFromWinFontStyle(radButton.FontStyle));
                                var pen3 = new XPen(XColors.DarkSlateGray, 0.2);
                                var tsize = gfx.MeasureString(title, font);
                                // The label box is the measured text plus 1 unit and twice the 0.2
                                // pen width, i.e. 1.4 units larger in each direction.
                                var rectSize = new XSize(tsize.Width + (1 + (2 * pen3.Width)),
                                                                                tsize.Height + (1 + (2 * pen3.Width)));
                                // Every control point is shifted by half the box size, so the
                                // point taken from the shifted curve is the box's top-left corner
                                // and the box is centred on the matching point of the drawn curve.
                                var point = BridelorPdf.GetPointOnBezier(
                                    pointList.Select(x => new XPoint(x.X - (rectSize.Width / 2), x.Y - (rectSize.Height / 2))).ToList(), 0.5);
                                gfx.DrawRoundedRectangle(XPens.DarkSlateGray, XBrushes.White, new XRect(point, rectSize), new XSize(1, 1));
                                gfx.DrawString(title, font, XBrushes.Black, new XRect(point, rectSize), stringFormat);
                            }
                            #endregion
                            #region targetcap
                            // Save/Restore keeps the translate and rotate local to this arrowhead,
                            // so later items use the tile's plain coordinates.
                            var state = gfx.Save();
                            gfx.TranslateTransform(
                                xOffset + ((radItemConnection.EndPoint.X - minX) * factor),
                                yOffset + ((radItemConnection.EndPoint.Y - minY) * factor));
                            gfx.RotateTransform(angleend);
                            // The triangle's tip sits at the connection's end point, and its base
                            // lies one cap width behind along the rotated direction.
                            var points2 = new[]
                            {
                                new XPoint(0,0),
                                new XPoint(-targcapWidth, radItemConnection.TargetCapSize.Height*factor/2),
                                new XPoint(-targcapWidth, -radItemConnection.TargetCapSize.Height*factor/2),
                            };
                            gfx.DrawPolygon(XBrushes.DarkSlateGray, points2, XFillMode.Alternate);

                            gfx.Restore(state);
                            #endregion
                        }
                    }
                }
                #endregion connections
                #region shapes
                foreach (var shape in diagram.Shapes)
                {
                    var scaledItemArea = new XRect(new XPoint(area.X + ((shape.Bounds.X - minX) * factor), area.Y + ((shape.Bounds.Y - minY) * factor)),
                        new XSize(shape.Bounds.Width * factor, shape.Bounds.Height * factor));

                    // As with connections, only shapes whose scaled bounds overlap this tile are
                    // drawn.
                    if (IsInPage(scaledItemArea, cropArea))
                        if (shape is RadDiagramShape radDiagramShape)
                        {
                            var state = gfx.Save();
                            // Moves the origin to the shape's scaled centre before rotating, so
                            // rotation happens about the centre and the image is drawn centred on
                            // the origin.
                            gfx.TranslateTransform(
                                xOffset + ((radDiagramShape.Bounds.X - minX + radDiagramShape.Bounds.Width / 2) * factor),
                                yOffset + ((radDiagramShape.Bounds.Y - minY + radDiagramShape.Bounds.Height / 2) * factor));
                            gfx.RotateTransform(radDiagramShape.RotationAngle);
                            // Each shape gets a fresh bitmap, which is disposed right after
                            // drawing.
                            var image = XImageFromShape(radDiagramShape);

                            gfx.DrawImage(
                                image,
                                -scaledItemArea.Width / 2, -scaledItemArea.Height / 2,
                                scaledItemArea.Width, scaledItemArea.Height);
                            image.Dispose();
                            // ReSharper disable once MergeCastWithTypeCheck
                            var shapeText = radDiagramShape.Content as string;
                            if (shapeText != null)
                            {
                                var font = new XFont(
            BridelorPdf.DefaultFontFamily,
                                    (int)(radDiagramShape.FontSize * factor),
                                    XFontStyle.Bold);
                                // ReSharper disable once PossibleNullReferenceException
                                var color = ((SolidColorBrush)radDiagramShape.Background).Color;
                                var pen = new XPen(XColor.FromArgb(color.A, color.R, color.G, color.B));
                                const double maxWidthOfTitle = 1;
                                // Text must be narrower than the shape minus 1 unit scaled by
                                // factor, otherwise it is wrapped.
                                var maxLengthOfText = scaledItemArea.Width - (maxWidthOfTitle * factor);

                                // ReSharper restore PossibleNullReferenceException
                                if (gfx.MeasureString(shapeText, font).Width < maxLengthOfText)
                                {
                                    // Single-line text is centred in the full shape box, relative
                                    // to the rotated centre origin.
                                    gfx.DrawString(shapeText, font, XBrushes.White,
                                                   new XRect(-scaledItemArea.Width / 2, -scaledItemArea.Height / 2, scaledItemArea.Width, scaledItemArea.Height),
                                                   stringFormat);
                                }
                                else
                                {
                                    // Line height is measured on a sample with an accented capital
                                    // and a descender, plus one scaled unit of spacing.
                                    var lineHeight = gfx.MeasureString("Öq", font).Height + (1 * factor);

                                    var lines = BridelorPdf.SplitString(shapeText, maxLengthOfText, gfx, font);
                                    // Starts half the block height above the centre. Example: 3
                                    // lines at height 10 give y values -10, 0 and 10, so the block
                                    // is vertically centred.
                                    var y = -(lines.Count - 1.0) / 2 * lineHeight;

                                    foreach (var line in lines)
                                    {
                                        gfx.DrawString(line, font, XBrushes.White, 0, y, stringFormat);

                                        y += lineHeight;
                                    }
                                }
                            }

                            gfx.Restore(state);
                        }
                }
                #endregion shapes

                // The tile's graphics are disposed before OverdrawMargins opens another XGraphics
                // on the same page.
                gfx.Dispose();

                // Whites out the margins after all content so nothing spilling past the tile edge
                // remains. The header is drawn afterwards so it is not covered.
                OverdrawMargins(page, docInfo.Margins);
                BridelorPdf.DrawBridelorHeader(page, docInfo);
            }
        }

        return pages;
    }

    private static bool IsInPage(XRect item, XRect area)
    {
        // Strict comparisons mean rectangles that only touch at an edge do not count as
        // overlapping.
        return item.Left < area.Right && item.Right > area.Left && item.Top < area.Bottom && item.Bottom > area.Top;
    }

    /// <summary>
    /// Paints four white bands over the page margins. The top and bottom bands optionally extend
    /// over the header and footer heights, which by default they do.
    /// </summary>
    private static void OverdrawMargins(PdfPage page, IEnumerable<int> margins, bool inCludeHeader = true, bool inCludeFooter = true)
    {
        var gfx = XGraphics.FromPdfPage(page);
        // left
        gfx.DrawRectangle(XBrushes.White, new XRect(new XSize(margins.ElementAt(0), page.Height)));
        // top
        gfx.DrawRectangle(XBrushes.White, new XRect(new XSize(page.Width, margins.ElementAt(1) + (inCludeHeader ? BridelorPdf.DefaultHeaderHeight : 0))));
        // right
        gfx.DrawRectangle(XBrushes.White, new XRect(
                              new XPoint(page.Width - margins.ElementAt(2), 0),
                              new XSize(margins.ElementAt(2), page.Height)));
        // bottom
        gfx.DrawRectangle(XBrushes.White, new XRect(
                              new XPoint(0, page.Height - margins.ElementAt(3) - (inCludeFooter ? BridelorPdf.DefaultFooterHeight : 0)),
                              new XSize(page.Width, margins.ElementAt(3) + (inCludeFooter ? BridelorPdf.DefaultFooterHeight : 0))));
        gfx.Dispose();
    }

    /// <summary>
    /// Calculates by how many items the area must be split in order to correctly display
    /// an item of passed length.
    /// </summary>
    /// <param name="itemToDrawLen">Length of item that must be drawn.</param>
    /// <param name="pageLen">Length of area on single page.</param>
    private static int GetNumberOfNecessarySplits(double itemToDrawLen, double pageLen)
    {
        // Ratio of drawing length to page length. Example: 2.01 rounds to 2 and lies within the
        // 0.02 tolerance, so 2 pages are used and the small excess is clipped.
        var zoomTmpl = itemToDrawLen / pageLen;
        if (zoomTmpl >= Math.Round(zoomTmpl) - 0.02
         && zoomTmpl <= Math.Round(zoomTmpl) + 0.02)
            return (int)Math.Round(zoomTmpl);
        else
            return (int)(itemToDrawLen / pageLen + 1);
    }
    private static XImage XImageFromShape(RadDiagramShape shape)
    {
        // The shape's geometry is filled with a copy of its background brush and outlined with its
        // border brush at its stroke thickness.
        var geoDrawing = new GeometryDrawing
        {
            Geometry = shape.Geometry,
            Brush = shape.Background!.CloneCurrentValue(),
            Pen = new Pen(shape.BorderBrush, shape.StrokeThickness),
        };
        var drawingVisual = new DrawingVisual();
        using (var dc = drawingVisual.RenderOpen())
        {
            dc.DrawDrawing(geoDrawing);
            dc.Close();
        }
        // Renders at four times 96 DPI. Width and height use Bounds.Right and Bounds.Bottom, so
        // any offset of the geometry from the origin is included in the bitmap.
        var wpfBitmap = new RenderTargetBitmap((int)geoDrawing.Bounds.Right * 4, (int)geoDrawing.Bounds.Bottom * 4, 4 * 96d, 4 * 96d, PixelFormats.Pbgra32);
        wpfBitmap.Render(drawingVisual);
        var stream = new MemoryStream();
        // The bitmap is PNG-encoded so PdfSharpCore can load it as an XImage.
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(wpfBitmap));
        encoder.Save(stream);
        // The factory delegate returns a new stream over the encoded bytes, so closing the stream
        // below does not affect the image.
        var bytes = stream.ToArray();
        var result = XImage.FromStream(() => new MemoryStream(bytes));
        stream.Close();
        stream.Dispose();
        return result;
    }

    /// <summary>
    /// Calculates angle in degrees between 2 points.
    /// </summary>
    /// <param name="secondPoint">Second required point.</param>
    /// <param name="centerPoint">Center point.</param>
    /// <returns>Angle in degrees.</returns>
    private static double AngleInDegreesFrom2Points(XPoint centerPoint, XPoint secondPoint)
    {
        // Differences are centre minus second, so the result is the direction from secondPoint to
        // centerPoint in the page's downward-y coordinates.
        var yDiff = centerPoint.Y - secondPoint.Y;
        var xDiff = centerPoint.X - secondPoint.X;
        var dist = Math.Sqrt(Math.Pow(xDiff, 2) + Math.Pow(yDiff, 2));
        double angle = 0;
        if (dist != 0)
        {
            // Asin only covers -90..90 degrees, so a negative x difference is mirrored to 180 -
            // angle. Example: second (10,0), centre (0,0) gives 180.
            angle = Math.Asin(yDiff / dist) * 180 / Math.PI;

            if (xDiff < 0)
                angle = 180 - angle;
        }

        // Normalises into 0..360. Example: -90, pointing up on the page, becomes 270.
        while (angle < 0)
        {
            angle += 360;
        }

        while (angle > 360)
        {
            angle -= 360;
        }

        return angle;
    }

    #endregion export as picture

    private void RadRibbonButtonConnectSteps_Click(object sender, RoutedEventArgs e)
    {
        // Acts only when exactly two steps are selected and connects the first to the last.
        if (selectedSteps.Count == 2)
        {
            var firstShape = selectedSteps.First().Shape as RadDiagramShape;
            var lastShape = selectedSteps.Last().Shape as RadDiagramShape;

            // A link with the same source and target already present stops the command; a link in
            // the opposite direction does not count as a duplicate.
            if (RadDiagramMain.Connections.Any(link => link.Source == firstShape && link.Target == lastShape))
                return;

            // The connection always leaves the source's right connector and enters the target's
            // left one.
            var connection = new RadDiagramConnection
            {
                Source = firstShape,
                Target = lastShape,
                SourceConnectorPosition = "right",
                TargetConnectorPosition = "left"
            };

            var addCommand = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, connection);
            // Executing through the undo/redo service adds the connection as an undoable command.
            RadDiagramMain.UndoRedoService.ExecuteCommand(addCommand, null);
        }
    }
}
