using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.GenerationSettings.View;

/// <summary>
/// Edits the code generation settings of a project in the property grid; saving stores them.
/// </summary>
public partial class GenerationSettingsView : EditorElementUserControl
{
    private readonly GenerationSettingsId _id;
    private readonly IGenerationsSettingsService _service;

    public GenerationSettingsView(GenerationSettingsId id)
    {
        _id = id;
        InitializeComponent();
        _service = ServiceAdapter.GetSharedService<IGenerationsSettingsService>();
        _ = ReloadAsync();
    }

    /// <summary>
    /// The grid edits a copy, so nothing reaches the project before it is saved.
    /// </summary>
    public override async Task ReloadAsync()
    {
        var settings = await _service.Get(_id);
        PropertyGridSettings.SelectedObject = settings with { };
        HasUnsavedChanges = false;
    }

    public override async Task OnSaveAsync()
    {
        if (PropertyGridSettings.SelectedObject is GenerationSettingsDto settings)
        {
            await _service.Update(settings);
            HasUnsavedChanges = false;
        }
    }

    private void PropertyGridSettings_EntryEditChanged(object sender, PropertyEditEndedEventArgs e) => HasUnsavedChanges = true;
}
