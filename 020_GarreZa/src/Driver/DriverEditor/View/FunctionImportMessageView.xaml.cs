/*
 * Yes/No dialog content for function import, built from a function name. The Yes and No actions
 * set the hosting window's DialogResult to true or false and close it. The caller can then read
 * OverwriteAll, which comes straight from the view model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using Calsavex.Wpf.View;
using GarreZa.Driver.DriverEditor.ViewModel;

namespace GarreZa.Driver.DriverEditor.View;

public partial class FunctionImportMessageView : ContainerWindowUserControl
{
    private readonly FunctionImportMessageViewModel _vm;
    
    /// <summary>
    /// Read-through to the view model, so it reflects whatever the dialog's bindings set before
    /// closing.
    /// </summary>
    public bool OverwriteAll => _vm.OverwriteAll;

    public FunctionImportMessageView(string functionName)
    {
        InitializeComponent();
        _vm = Initialize<FunctionImportMessageViewModel, string>(functionName);
    }

    /// <summary>
    /// Returns an empty list, so the host window adds no buttons of its own.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    /// <summary>
    /// Any action other than Yes or No is ignored and leaves the window open.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonYesClicked))
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonNoClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    /// <summary>
    /// The editor lifecycle hooks do nothing, because the dialog saves no data of its own.
    /// </summary>
    public override Task OnSaveAsync()
    {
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
        return Task.FromResult<IEditorCommandResponse>(EditorCommandResponse.Empty());
    }
}
