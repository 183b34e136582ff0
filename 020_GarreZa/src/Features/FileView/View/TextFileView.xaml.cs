/*
 * Loads the file text into a text box, tracks edits as unsaved changes and writes the text back on
 * save. A missing file opens as empty and is created on the first save.
 */
using System.Windows.Controls;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.FileView.View;

/// <summary>
/// Edits a text file of the project; saving writes it back.
/// </summary>
public partial class TextFileView : EditorElementUserControl
{
    private readonly string _filePath;
    private bool _isLoading;

    public TextFileView(string filePath)
    {
        _filePath = filePath;
        InitializeComponent();
        Load();
    }

    private void Load()
    {
        // The flag stops the TextChanged event raised by setting Text from marking the view as
        // changed.
        _isLoading = true;
        TextBoxContent.Text = File.Exists(_filePath) ? File.ReadAllText(_filePath) : string.Empty;
        _isLoading = false;
        HasUnsavedChanges = false;
    }

    public override Task ReloadAsync()
    {
        Load();
        return Task.CompletedTask;
    }

    public override async Task OnSaveAsync()
    {
        await File.WriteAllTextAsync(_filePath, TextBoxContent.Text);
        HasUnsavedChanges = false;
    }

    private void TextBoxContent_TextChanged(object sender, TextChangedEventArgs e) => HasUnsavedChanges |= !_isLoading;
}
