/*
 * Shows a project item's name, description and parts through two delegates: load fills the text
 * boxes and grid, and save writes back the name and description. The constructor starts a reload
 * without awaiting it. A loading flag keeps the text changes made by a reload from marking the
 * view as unsaved.
 */
using System.Collections;
using System.Windows.Controls;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Controls.NameDescriptionEdit;

/// <summary>
/// Edits the name and description of a project item and lists its parts; the item is read and
/// stored by the given functions.
/// </summary>
public partial class NameDescriptionEditView : EditorElementUserControl
{
    private readonly Func<Task<(string Name, string Description, IEnumerable Items)>> _load;
    private readonly Func<string, string, Task> _save;
    private bool _isLoading;

    protected NameDescriptionEditView(Func<Task<(string Name, string Description, IEnumerable Items)>> load, Func<string, string, Task> save)
    {
        _load = load;
        _save = save;
        InitializeComponent();
        _ = ReloadAsync();
    }

    public override async Task ReloadAsync()
    {
        var (name, description, items) = await _load();
        // Set only around the field assignments, so Field_TextChanged ignores the text they put
        // in.
        _isLoading = true;
        TextBoxName.Text = name;
        TextBoxDescription.Text = description;
        DataGridItems.ItemsSource = items;
        _isLoading = false;
        HasUnsavedChanges = false;
    }

    public override async Task OnSaveAsync()
    {
        await _save(TextBoxName.Text, TextBoxDescription.Text);
        HasUnsavedChanges = false;
    }

    /// <summary>
    /// The |= keeps the flag true after the first user edit until a save or reload clears it.
    /// </summary>
    private void Field_TextChanged(object sender, TextChangedEventArgs e) => HasUnsavedChanges |= !_isLoading;
}
