/*
 * Code-behind for the HMI settings editor tab: it gets a settings view model for the given HMI id
 * and hands saving to it. Closing and reloading do nothing, and every editor command gets an empty
 * response.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Settings.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;

namespace GarreZa.Features.Hmi.Settings.View;

public partial class HmiSettingsView : EditorElementUserControl
{
    /// <summary>
    /// Kept only so that OnSaveAsync can call Save on it.
    /// </summary>
    private readonly HmiSettingsViewModel _vm;

    public HmiSettingsView(HmiInfoId id)
    {
        InitializeComponent();
        _vm = Initialize<HmiSettingsViewModel, HmiInfoId>(id);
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
        // No command is handled; each one is answered with an empty response.
        return Task.FromResult(EditorCommandResponse.Empty());
    }

    public override async Task OnSaveAsync()
    {
        await _vm.Save();
    }
}
