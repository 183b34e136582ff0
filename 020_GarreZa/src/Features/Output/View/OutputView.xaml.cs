/*
 * Code-behind for the output panel. It hands its rich text box's FlowDocument to an
 * OutputViewModel as initialization data, so the view model writes paragraphs straight into the
 * displayed document. Each time the view model reports a new paragraph, the view scrolls to the
 * end. The buttons either save the document as plain text or ask the view model to clear the
 * output. The editor lifecycle overrides do nothing except reset the unsaved flag on save.
 */
using Microsoft.Win32;
using GarreZa.Features.Output.Model;
using GarreZa.Features.Output.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace GarreZa.Features.Output.View;


/// <summary>
/// Interaction logic for OutputView.xaml
/// </summary>
public partial class OutputView : EditorElementUserControl
{
    private readonly OutputViewModel _vm;

    public OutputView()
    {
        InitializeComponent();
        // Must run after InitializeComponent, which creates RichTextBoxOutput.
        _vm = Initialize<OutputViewModel, FlowDocument>(RichTextBoxOutput.Document);
        _vm.OnParagraphAdded += ViewModel_OnParagraphAdded;
    }

    private void ViewModel_OnParagraphAdded(Paragraph paragraph)
    {
        RichTextBoxOutput.ScrollToEnd();
    }

    private void ButtonExportAllOutput_Click(object sender, RoutedEventArgs e)
    {
        // The file name uses the local long time with ':' replaced by '_', because Windows file
        // names cannot contain colons. For example, 14:05:09 becomes 14_05_09; the exact text
        // depends on the culture.
        var saveFileDialog = new SaveFileDialog
        {
            InitialDirectory = Global.StudioPath,
            FileName = @"GarreZa Output " + DateTime.Now.ToLongTimeString().Replace(':', '_') + ".txt"
        };
        var result = saveFileDialog.ShowDialog();

        if (result == System.Windows.Forms.DialogResult.OK)
        {
            // save the output to file
            var documentRange = new TextRange(RichTextBoxOutput.Document.ContentStart, RichTextBoxOutput.Document.ContentEnd);
            // FileMode.Create overwrites any existing file at the chosen path.
            var fs = new FileStream(saveFileDialog.FileName, FileMode.Create);
            documentRange.Save(fs, DataFormats.Text);
            fs.Close();
        }
    }

    private void ButtonClearAllOutput_Click(object sender, RoutedEventArgs e)
    {
        _vm.ClearOutput();
    }

    public override Task OnSaveAsync()
    {
        // Saving only clears the flag; the output content itself is not stored.
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override Task OnClosedAsync()
    {
        return Task.CompletedTask;
    }

    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        // No command is handled; every command gets an empty response.
        return Task.FromResult(EditorCommandResponse.Empty());
    }
}
