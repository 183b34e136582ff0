/*
 * Edits the settings of one target system in a project through a view model built from the project
 * and target system IDs. Visibility of the ADS and OPC UA groups and the license button follows
 * the selected target system and is recomputed whenever a new item is selected. Button handlers
 * pass connection tests and file transfers to the view model, and network share results are shown
 * through the shell UI service. The OPC UA password is copied between the password box and the
 * view model by hand in both directions. Saving awaits the view model before clearing the
 * unsaved-changes flag.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GarreZa.Features.TargetSystem.Model;
using GarreZa.Features.TargetSystem.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using GarreZa.Shell.View.Service;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Features.TargetSystem.View;

/// <summary>
/// Target System UI.
/// </summary>
public partial class TargetSystemSettings : EditorElementUserControl
{
  #region Fields

  private readonly TargetSystemSettingsViewModel _vm;

  /// <summary>
  /// Resolved once in the constructor and used only to show connection-test messages.
  /// </summary>
  private IShellUiService _shellService;

  #endregion

  #region Constructor

  public TargetSystemSettings(ProjectConfigurationId projectId, TargetSystemInfoId targetSystemInfoId)
  {
    InitializeComponent();

    _vm = Initialize<TargetSystemSettingsViewModel, (ProjectConfigurationId projectId, TargetSystemInfoId targetSystemInfoId)>(
      (projectId, targetSystemInfoId));
    _shellService = ServiceAdapter.GetUiController<IShellUiService>();
    // Runs at construction so the groups already match the initially selected target system before
    // any selection change.
    UpdateVisibility();
  }

  #endregion

  #region Control Events

  private void OnLoaded(object sender, RoutedEventArgs e)
  {
    // Fills the box from the view model on load; later edits flow back through
    // RadPasswordBoxOpcUaPassword_PasswordChanged.
    RadPasswordBoxOpcUaPassword.Password = _vm.OpcUaPassword;
  }

  private void UpdateVisibility()
  {
    var currentTargetSystem = _vm.GetCurrentTargetSystem();

    // No target system, or the empty or simulated model (900000, 800000), hides both settings
    // groups and the license button.
    if (currentTargetSystem == null ||
        currentTargetSystem.TargetSystemModel.Equals(TargetSystemModel.Empty) ||
        currentTargetSystem.TargetSystemModel.Equals(TargetSystemModel.Simulated))
    {
      GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
      GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;
      ButtonLicense.Visibility = Visibility.Collapsed;
    }
    else
    {
      // Only real models reach this branch, and a communication type that is neither ADS nor OPC
      // UA hides both groups.
      switch (currentTargetSystem.CommunicationType)
      {
        case TargetSystemCommunicationType.ADS:
          GroupBoxSettingsAds.Visibility = Visibility.Visible;
          GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;
          break;
        case TargetSystemCommunicationType.OpcUa:
          GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
          GroupBoxSettingsOpcUa.Visibility = Visibility.Visible;
          break;
        default:
          GroupBoxSettingsAds.Visibility = Visibility.Collapsed;
          GroupBoxSettingsOpcUa.Visibility = Visibility.Collapsed;
          break;
      }
      // The license button shows for every real model, even when neither settings group is
      // visible.
      ButtonLicense.Visibility = Visibility.Visible;
    }

    // Only the custom model (700000) counts as custom OPC UA; this flag enables the base identifier,
    // namespace index and base divider boxes.
    _vm.IsCustomOpcUa = currentTargetSystem != null &&
                        currentTargetSystem.TargetSystemModel.Equals(TargetSystemModel.Custom);
  }

  private void RadButtonTestConnection_Click(object sender, RoutedEventArgs e)
  {
    // The returned information is only displayed here, so its severity is not used.
    ShowMessageBoxFromConnectionInfo(_vm.TestNetworkShareConnection());
  }

  private async void RadButtonTransferFiles_Click(object sender, RoutedEventArgs e)
  {
    var connectionInfo = ShowMessageBoxFromConnectionInfo(_vm.TestNetworkShareConnection());
    // Only an Error stops the transfer. For example, a Warning shows its message box and the
    // transfer still runs.
    if (connectionInfo.Kind == Severity.Error)
      return;

    await _vm.TransferFiles();
  }

  private async void RadButtonTestTwinCatConnection_Click(object sender, RoutedEventArgs e)
  {
    await _vm.TestAdsConnection();
  }

  private async void RadButtonTestOPC_Click(object sender, RoutedEventArgs e)
  {
    await _vm.TestOpcUaConnection();
  }

  /// <summary>
  /// A severity other than these three shows nothing. The info is returned unchanged so callers can
  /// branch on Kind.
  /// </summary>
  private ConnectionInformation ShowMessageBoxFromConnectionInfo(ConnectionInformation info)
  {
    switch (info.Kind)
    {
      case Severity.Info:
        _shellService.InformUserForInformation(info.Message);
        break;
      case Severity.Error:
        _shellService.InformUserForError(info.Message);
        break;
      case Severity.Warning:
        _shellService.InformUserForWarning(info.Message);
        break;
    }

    return info;
  }


  private void RadPasswordBoxOpcUaPassword_PasswordChanged(object sender, RoutedEventArgs e)
  {
    if (sender is Telerik.Windows.Controls.RadPasswordBox passwordBox)
    {
      _vm.OpcUaPassword = passwordBox.Password;
    }
  }

  private void ButtonLicense_Click(object sender, RoutedEventArgs e)
  {
    _vm.OpenLicenseInfo();
  }

  private void ButtonInfo_Click(object sender, RoutedEventArgs e)
  {
    _vm.OpenBridelorTagsInfo();
  }

  private void ComboBoxTargetSystem_SelectionChanged(object sender, SelectionChangedEventArgs e)
  {
    // Events that only remove a selection leave AddedItems empty, so the groups keep their
    // previous visibility.
    if (e.AddedItems.Count > 0)
    {
      UpdateVisibility();
    }
  }

  private void CheckBoxTwinCatLocal_Checked(object sender, RoutedEventArgs e)
  {
    RadWatermarkTextBoxAmsNetId.Visibility = Visibility.Collapsed;
    TextBlockAmsNetId.Visibility = Visibility.Collapsed;
    // Uses the local AMS Net ID while the manual field is hidden. Unchecking shows the field again
    // but keeps this copied value until the user edits it.
    _vm.TwinCatAmsNetId = _vm.LocalTwincatAmsNetId;
  }

  private void CheckBoxTwinCatLocal_Unchecked(object sender, RoutedEventArgs e)
  {
    RadWatermarkTextBoxAmsNetId.Visibility = Visibility.Visible;
    TextBlockAmsNetId.Visibility = Visibility.Visible;
  }

  private void EditorElementUserControl_Loaded(object sender, RoutedEventArgs e)
  {
    RadPasswordBoxOpcUaPassword.Password = _vm.OpcUaPassword;
  }

  /// <summary>
  /// Enter pushes the text into the bound source at once instead of waiting for focus loss.
  /// Clearing keyboard focus then ends the edit. The null check skips text boxes that have no Text
  /// binding.
  /// </summary>
  private void TimeTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
  {
    if (e.Key == System.Windows.Input.Key.Enter)
    {
      if (sender is TextBox tb)
      {
        var binding = tb.GetBindingExpression(TextBox.TextProperty);
        binding?.UpdateSource();
        System.Windows.Input.Keyboard.ClearFocus();
      }
    }
  }

  #endregion

  #region Overrides

  public override async Task OnSaveAsync()
  {
    await _vm.Save();
    // Cleared only after Save completes. If Save throws, the exception propagates and the flag
    // stays set.
    HasUnsavedChanges = false;
  }

  public override Task OnClosedAsync()
  {
    return Task.CompletedTask;
  }

  /// <summary>
  /// Reload, close and command handling have no behaviour of their own in this editor.
  /// </summary>
  public override Task ReloadAsync()
  {
    return Task.CompletedTask;
  }

  public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
  {
    return Task.FromResult(EditorCommandResponse.Empty());
  }

  #endregion
}
