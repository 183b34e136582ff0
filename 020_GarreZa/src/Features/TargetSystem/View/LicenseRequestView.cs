/*
 * Builds a license request window for one device id, with a view model created from that id and a
 * single Send button. Pressing Send sends the email through the view model, saves a view snapshot
 * and closes the window. Closing the window also saves a snapshot. Saving, reloading and editor
 * commands do nothing here.
 */
using Calsavex.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GarreZa.Features.TargetSystem.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;

namespace GarreZa.Features.TargetSystem.View;

public partial class LicenseRequestView: ContainerWindowUserControl
{
    private readonly LicenseRequestViewModel _vm;
    /// <summary>
    /// A fixed Guid lets OnButtonClicked match the action that GetButtons registers for the Send
    /// button.
    /// </summary>
    public static UiActionId ButtonSendRequestClicked { get; } = new(Guid.Parse("e3021a2a-1553-46e5-8a69-e7657526468c"));
    public LicenseRequestView(string deviceId)
    {
        InitializeComponent();
        // The device id passed to the constructor is handed to the view model here.
        _vm = Initialize<LicenseRequestViewModel, string>(deviceId);
    }
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>
        {
            WindowButtonConfig.Create(ButtonSendRequestClicked, TargetSystemSettingsResource.LicenseReqestView_Send, TargetSystemSettingsResource.LicenseReqestView_Send)
        };
    }
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // Any other action is ignored.
        if (args.UiAction == ButtonSendRequestClicked)
        {
            _vm.SendEmail();
            _vm.SaveViewSnapshot();
            // Closing comes after the send and the snapshot, so both run while the window is still
            // open.
            WindowBehavior.Close();
        }

    }
    public override Task OnSaveAsync()
    {
        return Task.CompletedTask;
    }
    public override Task OnClosedAsync()
    {
        // This also saves the view state when the window is closed without pressing Send.
        _vm.SaveViewSnapshot();
        return Task.CompletedTask;
    }
    public override Task ReloadAsync()
    {
        return Task.CompletedTask;
    }
    public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
    {
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
