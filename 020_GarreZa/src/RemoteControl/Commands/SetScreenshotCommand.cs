/*
 * Saves a cropped PNG image of a WPF element to a file on remote request. Execute turns the path
 * and two corner points into an origin plus a width and height, and rejects rectangles that reach
 * the element's rendered edge. It then hands them to CaptureScreen, which renders the whole
 * element on its dispatcher thread, converts the image to a System.Drawing bitmap, crops it and
 * writes the file. Any failure, including a bad argument, ends in error code -100.
 */
using Calsavex.Remote;
using Bridelor.Project.Model.Ids;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Service;
using System.Text;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.IO;
using Path = System.IO.Path;

namespace GarreZa.RemoteControl.Commands;

internal class SetScreenshotCommand : IRemoteControlCommand
{
    private readonly UIElement _source;

    public SetScreenshotCommand(UIElement source)
    {
        _source = source;
    }

    public string CommandString { get => "savescreenshot"; }

    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {"Filepath Startpoint Endpoint"}\"  {"takes a screenhshot of the application"}");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine("Filepath");
        sb.AppendLine("Startpoint(x1,y1) ");
        sb.AppendLine("Endpoint(x2,y2) ");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} c:\\folderpath\\filepath.png 10,10 50,50\"");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            var parsed = ParseArguments(args);

            // Because the test uses >=, a rectangle ending exactly on the right edge is also
            // rejected; for 10,10 50,50 the test compares 10 + 40 = 50 with the rendered width.
            if (parsed.x + parsed.width >= _source.RenderSize.Width)
                return RemoteControlExecutionResult.Error("Error while taking Screenshot \'Width\' cannot be greater than Window width.", 110);

            if (parsed.y + parsed.height >= _source.RenderSize.Height)
                return RemoteControlExecutionResult.Error("Error while taking Screenshot \'Height\' cannot be greater than Window width.", 111);

            CaptureScreen(_source, parsed.filePath, parsed.x, parsed.y, parsed.width, parsed.height);

            return RemoteControlExecutionResult.Success("success");
        }
        catch
        {
            return RemoteControlExecutionResult.Error("Error during execution SetScreenshotCommand. Please check that your argument are valid", -100);
        }
    }

    /// <summary>
    /// Width and height are end minus start, so 10,10 50,50 gives x 10, y 10, width 40 and height
    /// 40; an end point before the start gives a negative size, which the checks in Execute do not
    /// reject.
    /// </summary>
    private (string filePath, int x, int y, int width, int height) ParseArguments(string[] args)
    {
        var itemStartPoint = ParseCoordinates(args[1]);
        var itemEndPoint = ParseCoordinates(args[2]);
        string filePath = args[0];
        int width = itemEndPoint.x - itemStartPoint.x;
        int height = itemEndPoint.y - itemStartPoint.y;

        return (filePath, itemStartPoint.x, itemStartPoint.y, width, height);
    }

    /// <summary>
    /// Expects exactly x,y; a value with no comma throws when values[1] is read, and any extra
    /// parts are ignored.
    /// </summary>
    private (int x, int y) ParseCoordinates(string argument)
    {
        var values = argument.Split(',');
        int x = int.Parse(values[0]);
        int y = int.Parse(values[1]);

        return (x, y);
    }

    public void CaptureScreen(UIElement source, string filepath, int x, int y, int width, int height)
    {
        try
        {
            // Invoke blocks until the lambda has run on the element's UI thread, where its
            // RenderSize can be read and its visual rendered.
            source.Dispatcher.Invoke(() =>
            {
                double actualHeight = source.RenderSize.Height;
                double actualWidth = source.RenderSize.Width;
                RenderTargetBitmap renderTarget = new RenderTargetBitmap((int)actualWidth, (int)actualHeight, 96, 96, PixelFormats.Pbgra32);
                // Drawing the element through a VisualBrush into a rectangle at 0,0 places it at
                // the image origin, whatever its offset inside its parent.
                VisualBrush sourceBrush = new VisualBrush(source);
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0), new System.Windows.Point(actualWidth, actualHeight)));
                }

                renderTarget.Render(drawingVisual);
                var pngEncoder = new PngBitmapEncoder();
                pngEncoder.Frames.Add(BitmapFrame.Create(renderTarget));

                System.Drawing.Image rendertarget;
                using (MemoryStream mystream = new MemoryStream())
                {
                    pngEncoder.Save(mystream);
                    // The pixels are copied into a new Bitmap inside the using block, because an
                    // image loaded by Image.FromStream needs its stream for as long as it lives.
                    using (var streamImage = System.Drawing.Image.FromStream(mystream))
                    {
                        rendertarget = new Bitmap(streamImage);
                    }
                }

                Bitmap uncroppedBitmap = new Bitmap(rendertarget);
                Bitmap result = uncroppedBitmap.Clone(new System.Drawing.Rectangle(x, y, width, height), uncroppedBitmap.PixelFormat);

                // FileMode.Create overwrites any existing file at this path.
                using (var stream = new FileStream(filepath, FileMode.Create, FileAccess.Write))
                {
                    result.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                }
            });
        }
        catch (Exception ex)
        {
            // The exception is shown to the local user and then rethrown, so Execute still returns
            // its error.
            MessageBox.Show(ex.ToString());
            throw;
        }
    }
}
