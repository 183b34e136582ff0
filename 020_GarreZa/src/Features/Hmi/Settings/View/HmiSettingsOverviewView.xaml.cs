using Bridelor.Project.Model.Ids;
using GarreZa.Features.Hmi.Language.View;
using GarreZa.Features.Hmi.Settings.ViewModel;
using GarreZa.Features.Hmi.Theme;
using GarreZa.Features.Hmi.Users.View;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace GarreZa.Features.Hmi.Settings.View;

public partial class HmiSettingsOverviewView : EditorElementUserControl
{
    private HmiInfoId _id;
    private ThemeManagerView _themeManagerView;
    private LanguageSettingsView _languageSettingsView;
    private UserManagementView _userEditorView;
    private HmiSettingsView _settingsView;
    private readonly HmiSettingsOverviewViewModel _vm;

    /// <summary>
    /// Builds all four editors up front, so switching entries keeps each one's edits and saving can
    /// reach every editor, shown or not.
    /// </summary>
    public HmiSettingsOverviewView(HmiInfoId id)
    {
        InitializeComponent();
        _vm = Initialize<HmiSettingsOverviewViewModel>();
        _id = id;

        Init();
    }

    private void Init()
    {
        _themeManagerView = new ThemeManagerView();
        _languageSettingsView = new LanguageSettingsView();
        _userEditorView = new UserManagementView(_id);
        _settingsView = new HmiSettingsView(_id);

        // Sets the selection to general settings and shows its editor directly, since the list may
        // not raise SelectionChanged before it is loaded.
        _vm.SelectedItem = HmiResource.HmiSettingsView_Settings;
        SetDetailsView(_vm.SelectedItem);
    }

    private void ListBoxSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Ignores a change with no added item, such as a cleared selection, so the editor shown
        // stays put.
        if (e.AddedItems.Count > 0)
        {
            SetDetailsView(e.AddedItems[0].ToString()!);
        }
    }

    private void SetDetailsView(string selectedItem)
    {
        // Entries are told apart by their resource text; any text that matches none of them falls
        // through to the general settings editor.
        if (selectedItem == HmiResource.HmiSettingsView_Theme)
        {
            UserControlDetails.Content = _themeManagerView;
        }
        else if (selectedItem == HmiResource.HmiSettingsView_UserManagement)
        {
            UserControlDetails.Content = _userEditorView;
        }
        else if (selectedItem == HmiResource.HmiSettingsView_Language)
        {
            UserControlDetails.Content = _languageSettingsView;
        }
        else
        {
            UserControlDetails.Content = _settingsView;
        }
    }

    /// <summary>
    /// Is called when the view is closed
    /// </summary>
    public override Task OnClosedAsync()
    {
        // Nothing to release here; the editors are only dropped with the view.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Is called when the save command is invoked
    /// </summary>
    public override async Task OnSaveAsync()
    {
        // Saves every editor in turn, not only the one shown; if one save fails, the ones after it
        // are not saved.
        await _themeManagerView.OnSaveAsync();
        await _languageSettingsView.OnSaveAsync();
        await _userEditorView.OnSaveAsync();
        await _settingsView.OnSaveAsync();
    }

    /// <summary>
    /// Is called when the reload command is invoked
    /// </summary>
    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Is called when a command not produced by the view it self is send to the view.
    /// </summary>
    /// <param name="command">The command that was send</param>
    /// <returns>The response on the sent command</returns>
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
