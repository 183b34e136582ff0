using Amarok.Events;
using Bridelor.Core;
using Calsavex.Wpf.View;
using PdfSharpCore.Pdf;
using GarreZa.Pages.Helper;
using GarreZa.Pages.SequenceEditors.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Diagrams;
using Telerik.Windows.Controls.Diagrams.Extensions;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Diagrams.Core;
using Bridelor.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using Telerik.Windows;
using DataFormats = System.Windows.DataFormats;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Point = System.Windows.Point;

namespace GarreZa.Pages.SequenceEditors.View
{
    /// <summary>
    /// Bridelor logic layer sequence editor.
    /// </summary>
    public partial class SequenceLogicLayerView : UserControlBase, IBridelorSequenceEditor
    {
        #region Diagram actions
        /// <summary>
        /// Automatically inserts shapes into a diagram, maintaining connectivity between source and target DAI shapes.
        /// </summary>
        /// <param name="src">The source DAI shape.</param>
        /// <param name="insertion">Diagram items to be inserted into the diagram.</param>
        private void AutoInsertShapes(RadDiagramShape src, IEnumerable<IDiagramItem> insertion)
        {
            // Find the last DAI shape which has no outgoing links.
            var last = insertion.OfType<RadDiagramShape>().LastOrDefault(shape => !shape.OutgoingLinks.Any());
            // Find outgoing link from source DAI shape.
            var outLink = src.OutgoingLinks.FirstOrDefault();
            // Find the first DAI shape which has no incoming links.
            var first = insertion.OfType<RadDiagramShape>().FirstOrDefault(shape => !shape.IncomingLinks.Any());

            // Check if the insertion has an end and the source shape has an outgoing link.
            if (last != null && outLink != null)
            {
                // Outgoing link target shape.
                if (outLink.Target is RadDiagramShape target)
                {
                    // Joins the end of the inserted chain to the shape the source used to point
                    // to. It is added before the command runs, so the link is created in the same
                    // undoable add.
                    insertion = insertion.Append(new RadDiagramConnection
                    {
                        Source = last,
                        Target = target,
                        SourceConnectorPosition = "right",
                        TargetConnectorPosition = "left"
                    });
                }
            }

            // Add shapes.
            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, insertion);
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);

            // Runs only when the chain has both ends and the source already had a follower.
            // Otherwise the shapes are added with no shifting or rewiring.
            if (outLink != null && first != null && src != null && last != null)
            {
                // Move individual shapes to the right.
                MoveShapesAfterInsertion(insertion.OfType<RadDiagramShape>(), src, last);
                // Inserted elements should be already positioned. Last shape just connect with the first one.
                outLink.Target = first;
            }
        }

        /// <summary>
        /// Moves shapes to the right from the source shape properly after inserting diagram shapes.
        /// </summary>
        /// <param name="insertedShapes">List of inserted items.</param>
        /// <param name="src">Source shape.</param>
        /// <param name="last">Last shape of inserted items.</param>
        private void MoveShapesAfterInsertion(IEnumerable<RadDiagramShape> insertedShapes, RadDiagramShape src, RadDiagramShape last)
        {  
            // Return if nothing to move.
            if (!insertedShapes.Any())
                return;

            // Width of the inserted block plus the gap, e.g. shapes at X=100 (width 80) and X=300
            // (width 80) with shapeSpace 40 give 380 - 100 + 40 = 320.
            double insertionWith =
                insertedShapes.Max(shape => shape.X + shape.Width) -
                insertedShapes.Min(shape => shape.X) + shapeSpace;

            // Following shapes stacks.
            var nextShapesStack = NextShapes(last).ToList();

            // Each pass removes at least the found shape from the list, so the loop always ends.
            // Branches that lead back to or before the source column keep their place.
            while (true)
            {
                // Find next shape which is not located after the source shape.
                var next = nextShapesStack.FirstOrDefault(shape => shape.X <= src.X);

                // No remaining follower lies at or left of the source, so every shape still in the
                // list is moved.
                if (next == null)
                    break;

                // Exclude this shape and all its next shapes from moving.
                nextShapesStack = nextShapesStack.Except(NextShapes(next).Prepend(next)).ToList();
            }

            // Move the discovered shapes with insertion width.
            RadDiagramMain.UndoRedoService.ExecuteCommand(new MoveItemsCommand(cmdNameMoveItems,
            nextShapesStack.Select(shape
                => new ItemMovement(shape, new Point(shape.X + insertionWith, shape.Y)))), null);
        }

        /// <summary>
        /// Gets all next shapes based on ciritcal path.
        /// </summary>
        /// <param name="shape">Current source shape.</param>
        /// <returns>Discovered DAI shapes.</returns>
        private static IEnumerable<RadDiagramShape> NextShapes(RadDiagramShape shape)
        {
            // Visited shapes.
            var visited = new HashSet<RadDiagramShape>();
            // Branches (like motor contact).
            Stack<RadDiagramShape> stack = new Stack<RadDiagramShape>();

            // First shape.
            var first = shape;

            // Depth-first walk over the outgoing links, using an explicit stack for branches. It
            // is lazy, so shapes are found only while the caller enumerates.
            while (shape != null)
            {
                // The start shape is never yielded, only the shapes reached from it.
                if (shape != first)
                    yield return shape;

                // Marking the shape as visited stops cycles, such as loops and jumps back, from
                // being walked forever.
                visited.Add(shape);

                // Only links with no content are followed. Links that carry content, such as a
                // button, are not part of the path.
                var others = shape.OutgoingLinks
                    .Where(link => link.Content == null)
                    .Select(link => link.Target as RadDiagramShape)
                    .Where(b => b != null && !visited.Contains(b));

                foreach (var other in others)
                    stack.Push(other);

                // Pops until an unvisited shape turns up. A shape pushed from two branches is
                // therefore handled once, and an empty stack ends the walk with null.
                while (shape != null && visited.Contains(shape))
                    shape = stack.Any() ? stack.Pop() : null;
            }
        }

        /// <summary>
        /// Automatically connects source and target DAI shapes.
        /// </summary>
        /// <param name="src">Source DAI shape.</param>
        /// <param name="target">Target DAI shape.</param>
        private void AutoConnectLastShape(RadDiagramShape src, RadDiagramShape target)
        {
            var connection = new RadDiagramConnection
            {
                Source = src,
                Target = target,
                SourceConnectorPosition = "right",
                TargetConnectorPosition = "left"
            };

            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, connection);
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);
        }

        /// <summary>
        /// Finds if a source shape exists in the current selected state of RadDiagram. Related to add new functionality.
        /// </summary>
        /// <returns>The last shape in the selected state.</returns>
        private RadDiagramShape GetSrcShapeToInsert()
        {
            // Select selected shapes first.
            var selected = RadDiagramMain.Shapes.OfType<RadDiagramShape>()
                                      .Where(shape => shape.IsSelected);

            // Returns null as soon as any selected shape has no outgoing link besides button
            // links, so the new items are added rather than inserted.
            if (selected.Any(shape => !shape.OutgoingLinks.Where(l => !(l.Content is RadButton)).Any()))
                return null;

            // Among the selected shapes, the last one with an outgoing link becomes the insertion
            // source.
            return selected.LastOrDefault(shape => shape.OutgoingLinks.Any());
        }

        /// <summary>
        /// Adds a list of shapes to a diagram.
        /// </summary>
        /// <param name="shapes">The DAI shapes to be added.</param>
        /// <param name="suspendPropertyChanged">Adding DAI shapes via code can affect DAI shape's selection. To suspend this process, use this parameter.</param>
        private void AddShapesToDiagram(IEnumerable<IDiagramItem> shapes, bool suspendPropertyChanged = false)
        {
            // If no changes are to be detected via code.
            if (suspendPropertyChanged)
                suspendPropertyChangedEvent = true;

            // Throws if the list holds no RadDiagramShape, so callers must pass at least one.
            var firstShape = shapes.OfType<RadDiagramShape>().First();

            SetFirstStepIfEmpty(firstShape);

            AutoConnectShapeIfActive(shapes);

            // Add shapes to the diagram.
            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, shapes);
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);

            // Runs after the add, so validation and step order include the new shapes.
            ValidateDiagramAndSortSteps();

            // Change selected shapes.
            DiagramClearSelection();

            // The new shapes are selected after the clear, so only they end up selected.
            foreach (var item in shapes)
                item.IsSelected = true;

            // Re-activate changes.
            if (suspendPropertyChanged)
                suspendPropertyChangedEvent = false;
        }

        /// <summary>
        /// Adds DAI shape to the Diagram component.
        /// </summary>
        /// <param name="shape">Shape to be added.</param>
        /// <param name="suspendPropertyChanged">Adding DAI shape via code (new shape is automaticallya selected) can cause loosing selection of other shapes. Use this parameter for avoiding this.</param>
        private void AddShapeToDiagram(RadDiagramShape shape, bool suspendPropertyChanged = false)
        {
            // Try to avoid selection change.
            if (suspendPropertyChanged)
                suspendPropertyChangedEvent = true;

            // If no step exists, mark the new one as the first one.
            SetFirstStepIfEmpty(shape);

            // Automatically add connection, if user selects it in the settings.
            AutoConnectShapeIfActive(shape);

            // Create command.
            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, shape);
            // Execute command.
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);

            // Runs after the add, so the new step is included when steps are sorted.
            ValidateDiagramAndSortSteps();

            // Change selected shapes.
            DiagramClearSelection();

            // Set after the clear, so the new shape is the only selection.
            shape.IsSelected = true;

            // Re-activate changes.
            if (suspendPropertyChanged)
                suspendPropertyChangedEvent = false;
        }
        #endregion Diagram actions

        #region Commands and button events

        private void RadRibbonButtonUndo_Click(object sender, RoutedEventArgs e)
        {
            RadDiagramMain.Undo();
        }

        private void RadRibbonButtonRedo_Click(object sender, RoutedEventArgs e)
        {
            RadDiagramMain.Redo();
        }

        private void RadRibbonComboBoxZoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The item Tag holds a percentage, e.g. 150 gives a zoom of 1.5. Other selection
            // changes, such as clearing the selection, leave the zoom as it is.
            if (RadDiagramMain != null && e.AddedItems?.Count == 1 && e.AddedItems[0] is RadComboBoxItem item)
                RadDiagramMain.Zoom = Convert.ToDouble(item.Tag) / 100;
        }

        private void RadRibbonButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            var window = new RadWindow();
            var preview = new RadDiagramPrintPreview
            {
                Diagram = RadDiagramMain
            } ;
            // The theme is set on both the window and the preview, so the dialog and its content
            // look the same.
            StyleManager.SetTheme(window, new Expression_DarkTheme());
            StyleManager.SetTheme(preview, new Expression_DarkTheme());
            window.Content = preview;
            window.ShowDialog();
        }

        private void RadRibbonButtonSaveImage_Click(object sender, RoutedEventArgs e)
        {
            RadSaveFileDialog saveDialog = new RadSaveFileDialog();
            saveDialog.DefaultExt = ".png";
            saveDialog.Filter = "PNG | *.png | JPG | *.jpg";

            if (saveDialog.ShowDialog() == true)
            {
                Stream stream = saveDialog.OpenFile();
                if (saveDialog.FileName.EndsWith(".png"))
                {
                    var encoder = new PngBitmapEncoder();
                    RadDiagramMain.ExportToImage(stream, encoder, dpi: 600);
                }
                else if (saveDialog.FileName.EndsWith(".jpg"))
                {
                    var encoder = new JpegBitmapEncoder();
                    RadDiagramMain.ExportToImage(stream, encoder, dpi: 600);
                }
                stream.Close();
            }
        }

        private void RadRibbonButtonCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Cursor = Cursors.Wait; // Events invoked during image generation might require some time. In the meantime generate images with wait cursor.

                // Create images.
                var encoder = new PngBitmapEncoder();
                var s = new MemoryStream();
                // The export is rendered at 600 dpi, which is why the wait cursor is shown.
                RadDiagramMain.ExportToImage(s, encoder, dpi: 600);
                s.Position = 0;
                System.Drawing.Image im = System.Drawing.Image.FromStream(s);
                // The same bitmap is passed for both the transparent and the non-transparent
                // image.
                SetClipboardImage((Bitmap)im, (Bitmap)im, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error occurred while creating image for clipboard!" + Environment.NewLine + Environment.NewLine + "Error message: " + ex.Message, "Bridelor Studio", MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                // Resets to the default cursor on both success and failure.
                Cursor = null;
            }
        }


        /// <summary>
        /// Fix the clipboard image so that the background is transparent in Office applications.
        /// </summary>
        public static void SetClipboardImage(System.Drawing.Bitmap image, System.Drawing.Bitmap imageNoTr, System.Windows.DataObject data)
        {
            // The clipboard is cleared first, so formats from an earlier copy do not mix with the
            // new ones.
            System.Windows.Clipboard.Clear();
            if (data == null)
                data = new System.Windows.DataObject();

            if (imageNoTr == null)
                imageNoTr = image;

            using (var w = new MemoryStream())
            {
                using (var bw = new MemoryStream())
                {
                    // The same image is offered as Bitmap, PNG and DIB, so each target application
                    // can pick the format it supports.
                    data.SetData(System.Windows.DataFormats.Bitmap, imageNoTr, true);
                    image.Save(w, System.Drawing.Imaging.ImageFormat.Png);
                    data.SetData("PNG", w, false);
                    byte[] dibData = ConvertToDib(image);
                    bw.Write(dibData, 0, dibData.Length);
                    data.SetData(System.Windows.DataFormats.Dib, bw, false);
                    // Passing true keeps the data on the clipboard after this application exits.
                    System.Windows.Clipboard.SetDataObject(data, true);
                }
            }
        }

        /// <summary>
        /// Converts an image to the Format32bppArgb device-independant bitmap format.
        /// </summary>
        /// <param name="image">The original image.</param>
        /// <returns>A byte array that contains the device-dependent bitmap data.</returns>
        public static byte[] ConvertToDib(System.Drawing.Image image)
        {
            byte[] bitmapData;
            var width = image.Width;
            var height = image.Height;

            // Get 32bits-per-pixel bitmap bytes
            using (var bitmap = new Bitmap(image.Width, image.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.DrawImage(image, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height));

                // A DIB with positive height stores its rows bottom-up, so the top-down GDI+
                // pixels are flipped vertically first.
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
                bitmapData = GetImageData(bitmap, out int stride);
            }
            // 40 bytes is the size of BITMAPINFOHEADER. The 12 bytes reserved after it hold the
            // three colour masks.
            var headerSize = 40;

            // Create the new device-independant bitmap
            var dibData = new byte[headerSize + 12 + bitmapData.Length];

            // Based on the BITMAPINFOHEADER structure
            WriteIntToByteArray(dibData, 0, 4, true, (uint)headerSize); // Size
            // For example, a 100x50 image has 100*4*50 = 20000 pixel bytes, so the DIB is 40 + 12
            // + 20000 = 20052 bytes.
            WriteIntToByteArray(dibData, 4, 4, true, (uint)width);		// Width
            WriteIntToByteArray(dibData, 8, 4, true, (uint)height);     // Height
            WriteIntToByteArray(dibData, 12, 2, true, 1);               // Planes
            WriteIntToByteArray(dibData, 14, 2, true, 32);              // BitCount
            // 3 means BI_BITFIELDS, so readers take the channel layout from the masks that follow
            // the header.
            WriteIntToByteArray(dibData, 16, 4, true, 3);               // Compression
            WriteIntToByteArray(dibData, 20, 4, true, (uint)bitmapData.Length); // SizeImage

            // Masks
            WriteIntToByteArray(dibData, 40 + 0, 4, true, 0x00FF0000);
            // The red, green and blue masks match the BGRA byte order of Format32bppArgb.
            WriteIntToByteArray(dibData, 40 + 4, 4, true, 0x0000FF00);
            WriteIntToByteArray(dibData, 40 + 8, 4, true, 0x000000FF);

            // Copy the bitmap data
            Array.Copy(bitmapData, 0, dibData, 40 + 12, bitmapData.Length);
            return dibData;
        }

        /// <summary>
        /// Gets raw bitmap data.
        /// </summary>
        /// <param name="sourceImage">Source bitmap image.</param>
        /// <param name="stride">Stride.</param>
        /// <returns>Raw image bitmap.</returns>
        public static byte[] GetImageData(System.Drawing.Bitmap sourceImage, out int stride)
        {
            var bitmapData = sourceImage.LockBits(
                 new System.Drawing.Rectangle(0, 0, sourceImage.Width, sourceImage.Height),
                 ImageLockMode.ReadOnly, sourceImage.PixelFormat);

            stride = bitmapData.Stride;
            // Stride * height includes any row padding. For 32 bits per pixel, stride is width *
            // 4, so no padding occurs.
            byte[] data = new byte[stride * sourceImage.Height];
            Marshal.Copy(bitmapData.Scan0, data, 0, data.Length);

            // The bits must be unlocked even though the data is already copied, because the bitmap
            // stays unusable while locked.
            sourceImage.UnlockBits(bitmapData);

            return data;
        }

        /// <summary>
        /// Writes unsigned integer to a byte array in a certain location.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="bytes">Bytes.</param>
        /// <param name="littleEndian">Create as little endian array. </param>
        /// <param name="value">Unsigned integer value.</param>
        public static void WriteIntToByteArray(byte[] data, int startIndex, int bytes, bool littleEndian, uint value)
        {
            var lastByte = bytes - 1;
            // Rejects writes that would run past the array before any byte is changed.
            if (data.Length < startIndex + bytes)
            {
                throw new ArgumentOutOfRangeException("startIndex", "Data array is too small to write a " + bytes + "-byte value at offset " + startIndex + ".");
            }

            for (var index = 0; index < bytes; index++)
            {
                // Convert big endian to little endian
                var offs = startIndex + (littleEndian ? index : lastByte - index);
                // With littleEndian, byte n of the value goes to startIndex + n. For example,
                // 0x00FF0000 over 4 bytes writes 00 00 FF 00.
                data[offs] = (byte)((value >> (8 * index)) & 0xFF);
            }
        }

        /// <summary>
        /// Reads bytes from an array and converts them to unsigned integer.
        /// </summary>
        /// <param name="data">Data array.</param>
        /// <param name="startIndex">Start index.</param>
        /// <param name="bytes">Number of bytes that should be read.</param>
        /// <param name="littleEndian">Return result as little endian number.</param>
        /// <returns>Unsigned integer value.</returns>
        public static uint ReadIntFromByteArray(byte[] data, int startIndex, int bytes, bool littleEndian)
        {
            var lastByte = bytes - 1;

            if (data.Length < startIndex + bytes)
            {
                throw new ArgumentOutOfRangeException("startIndex", "Data array is too small to read a " + bytes + "-byte value at offset " + startIndex + ".");
            }

            uint result = 0;

            for (var index = 0; index < bytes; index++)
            {
                var offs = startIndex + (littleEndian ? index : lastByte - index);
                // Mirrors the write, so reading back the same offset, length and flag returns the
                // written value.
                result += (uint)data[offs] << (8 * index);
            }

            return result;
        }


        private void RadRibbonToggleButtonPageGrid_Click(object sender, RoutedEventArgs e) => Telerik.Windows.Controls.Diagrams.Primitives.BackgroundPageGrid.SetIsGridVisible(RadDiagramMain, RadRibbonToggleButtonPageGrid.IsChecked == true);

        private void RadRibbonToggleButtonGrid_Click(object sender, RoutedEventArgs e) => Telerik.Windows.Controls.Diagrams.Primitives.BackgroundGrid.SetIsGridVisible(RadDiagramMain, RadRibbonToggleButtonGrid.IsChecked == true);

        private void RadRibbonButtonResetZoom100_Click(object sender, RoutedEventArgs e) => RadRibbonComboBoxItemZoom100.IsSelected = true;

        private void RadRibbonButtonFitIntoView_Click(object sender, RoutedEventArgs e) => FitIntoView();

        /// <summary>
        /// Fits DAI shapes into view.
        /// </summary>
        private void FitIntoView()
        {
            var radDiagramItems = RadDiagramMain.DiagramItems().OfType<RadDiagramItem>().ToList();
            if (!radDiagramItems.Any())
            {
                // With no items there are no bounds to fit, so the viewport is reset instead.
                RadDiagramMain.ResetViewport(true);
                return;
            }
            double left = radDiagramItems[0].Bounds.Left;
            double right = radDiagramItems[0].Bounds.Right;
            double top = radDiagramItems[0].Bounds.Top;
            double bottom = radDiagramItems[0].Bounds.Bottom;
            for (int i = 1; i < radDiagramItems.Count; i++)
            {
                if (radDiagramItems[i].Bounds.Left < left)
                    left = radDiagramItems[i].Bounds.Left;
                if (radDiagramItems[i].Bounds.Right > right)
                    right = radDiagramItems[i].Bounds.Right;
                if (radDiagramItems[i].Bounds.Top < top)
                    top = radDiagramItems[i].Bounds.Top;
                if (radDiagramItems[i].Bounds.Bottom > bottom)
                    bottom = radDiagramItems[i].Bounds.Bottom;
            }
            // Adds a 30 unit margin on every side, e.g. bounds 100..400 wide become a rectangle
            // from 70 that is 360 wide.
            var rect = new Rect(left - 30, top - 30, right - left + 60, bottom - top + 60);
            RadDiagramMain.BringIntoView(rect, true);
        }

        /// <summary>
        /// This function gets called when the parent tab page gets closed. It cleans up all resources, which no longer get used.
        /// </summary>
        public void ClearResources()
        {
            // This page doesn't use any special resources and expects the garbage collector to clean the parent user control.
        }

        #region Page Options Buttons

        private void RadRibbonToggleButtonStepID_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var step in seq.Steps)
                step.LogicLayerShowID = Visibility.Visible;
        }

        private void RadRibbonToggleButtonStepID_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var step in seq.Steps)
                step.LogicLayerShowID = Visibility.Collapsed;
        }

        private void RadRibbonToggleButtonMoreDetails_Checked(object sender, RoutedEventArgs e)
        {
            foreach (var step in seq.Steps)
                step.LogicLayerShowDetails = Visibility.Visible;
        }

        private void RadRibbonToggleButtonMoreDetails_Unchecked(object sender, RoutedEventArgs e)
        {
            foreach (var step in seq.Steps)
                step.LogicLayerShowDetails = Visibility.Collapsed;
        }
        #endregion Page Options Buttons

        #region Add Step Options
        /// <summary>
        /// Sets step type - Step.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddStep_MouseEnter(object sender, MouseEventArgs e)
        {
            // The type is chosen on hover because a shared click handler reads stepType to decide
            // which step to create.
            stepType = BridelorCreatorStepType.Step;
        }

        /// <summary>
        /// Sets step type - Timer.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddTimer_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.Timer;
        }

        /// <summary>
        /// Sets step type - Decision.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddDecision_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.Decision;
        }

        /// <summary>
        /// Sets step type - Jump.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddConditionalJump_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.Jump;
        }

        /// <summary>
        /// Sets step type - Jump Absolute.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddAbsoluteJump_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.JumpAbsolute;
        }

        /// <summary>
        /// Sets step type - Loop.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadRibbonButtonAddLoop_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.Loop;
        }

        /// <summary>
        /// Sets step type - Master.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadMenuItemAddMasterStep_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.CrossSequence;
        }

        /// <summary>
        /// Sets step type - Slave.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Mouse event.</param>
        private void RadMenuItemAddSlaveStep_MouseEnter(object sender, MouseEventArgs e)
        {
            stepType = BridelorCreatorStepType.CrossSequenceSlave;
        }
        #endregion Add Step Options

        private void RadRibbonButtonAddComment_Click(object sender, RoutedEventArgs e)
        {
            var tb = new TextBox();
            tb.Text = "comment";
            var txt = new TextShapeContent();
            // The comment content is registered with the sequence, so it belongs to the sequence's
            // comment list.
            seq.LogicLayerComments.Add(txt);
            var shape = new RadDiagramTextShape
            {
                FontWeight = FontWeights.Bold,
                IsEditable = true,
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.White),
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Top,
                Position = new Point(RadDiagramMain.Viewport.Location.X + 20, RadDiagramMain.Viewport.Location.Y + 20)
            };
            shape.Content = txt;
            shape.ContentTemplate = (System.Windows.DataTemplate)System.Windows.Application.Current.Resources["TextShapeContentTemplate"];
            shape.EditTemplate = (System.Windows.DataTemplate)System.Windows.Application.Current.Resources["TextShapeEditTemplate"];
            var src = shape;
            // The content stores the shape Id, which ties the saved comment to this shape.
            txt.ShapeID = src.Id;
            // With its connectors removed, a comment cannot be linked into the step flow.
            src.Connectors.Clear();
            // Z-index 0 keeps comments at the bottom of the stacking order.
            src.ZIndex = 0;
            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, shape);
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);
        }

        private void RadRibbonButtonAddImage_Click(object sender, RoutedEventArgs e)
        {
            BitmapImage bitmap = new BitmapImage();
            Image image = new Image();
            var openFileDialog = new Telerik.Windows.Controls.RadOpenFileDialog();
            openFileDialog.Filter = "Image Files(*.png;*.bmp;*.jpg;*.gif)|*.png;*.bmp;*.jpg;*.gif|All files (*.*)|*.* ";
            var r = openFileDialog.ShowDialog();
            if (!r.GetValueOrDefault())
                return;
            Stream imageStreamSource = File.Open(openFileDialog.FileName, FileMode.Open);
            try
            {
                bitmap.BeginInit();
                bitmap.StreamSource = imageStreamSource;
                bitmap.EndInit();
            }
            catch (Exception ex) when (ex is NotSupportedException || ex is FileFormatException)
            {
                imageStreamSource.Dispose();
                BridelorMessageBox.ShowAlertMessage("The selected file could not be loaded as an image.");
                return;
            }
            image.Source = bitmap;
            var shape = new RadDiagramTextShape
            {
                Content = image,
                FontWeight = FontWeights.Bold,
                IsEditable = true,
                Foreground = new SolidColorBrush(System.Windows.Media.Colors.White),
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalContentAlignment = VerticalAlignment.Top
            };
            // Image shapes lose their connectors too, so they cannot be linked to steps.
            shape.Connectors.Clear();
            var cmd = new AddShapeCommand(cmdNameAddItems, seq, RadDiagramMain, shape);
            RadDiagramMain.UndoRedoService.ExecuteCommand(cmd, null);
        }

        private void RadDiagram_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.MiddleButton == MouseButtonState.Pressed || e.LeftButton == MouseButtonState.Pressed)
            {
                // Both middle and left presses go through the base pan setup. The middle button
                // then pans, while the left button keeps the pointer tool.
                StartPanTool();
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    this.RadDiagramMain.ActiveTool = MouseTool.PanTool;
                }
                else
                {
                    this.RadDiagramMain.ActiveTool = MouseTool.PointerTool;
                }
            }
        }
        #endregion Commands and button events
    }
}
