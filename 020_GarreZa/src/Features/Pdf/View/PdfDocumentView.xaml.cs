using System.Windows;
using GarreZa.Helper;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Pdf.View;

/// <summary>
/// A PDF file of the project; it opens in the system's PDF viewer.
/// </summary>
public partial class PdfDocumentView : EditorElementUserControl
{
    private readonly string _filePath;

    public PdfDocumentView(string filePath)
    {
        _filePath = filePath;
        InitializeComponent();
        TextBlockFilePath.Text = filePath;
    }

    private void ButtonOpen_Click(object sender, RoutedEventArgs e) => ProcessExecutor.OpenBrowserLink(_filePath);
}
