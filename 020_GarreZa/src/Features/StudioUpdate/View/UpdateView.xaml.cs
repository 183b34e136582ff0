/*
 * Hosts the update dialog inside a container window. It builds a view model from an optional
 * update description and offers Update and Close buttons. When the view model reports that the
 * download finished, it closes the window. On load it wires the DownloadFinished handler and
 * enables Update only when an update was passed in. Close cancels any running download and unwires
 * the handler. The window's dialog result is true after a finished download and false after Close.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Features.StudioUpdate.Model;
using GarreZa.Features.StudioUpdate.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;

namespace GarreZa.Features.StudioUpdate.View;

internal partial class UpdateView : ContainerWindowUserControl
{
    /// <summary>
    /// These fixed action ids link the buttons built in GetButtons to the checks in OnButtonClicked
    /// and to SetEnabled in OnLoaded.
    /// </summary>
    public static UiActionId ButtonUpdateClicked { get; } =
        new(Guid.Parse("df466a87-9465-49c6-8b6e-60f85d3f1e1a"));

    public static UiActionId ButtonCloseClicked { get; } =
        new(Guid.Parse("3e7bdd56-beaa-4d1e-a68c-b13e91a4662c"));

    private readonly UpdateViewModel _vm;
    private readonly Maybe<UpdateInfo> _updateInfo;

    internal UpdateView(Maybe<UpdateInfo> updateInfo)
    {
        InitializeComponent();
        // The same Maybe is handed to the view model and also kept here, so OnLoaded can decide
        // whether Update is enabled.
        _vm = Initialize<UpdateViewModel, Maybe<UpdateInfo>>(updateInfo);
        _updateInfo = updateInfo;
    }

    private void Subscribe()
    {
        // Subscribed on load and removed in OnClosedAsync, so a completed download and install
        // ends the dialog with a true result.
        _vm.DownloadFinished += OnDownloadFinished;
    }

    private void OnDownloadFinished(object? sender, EventArgs e)
    {
        WindowBehavior.DialogResult = true;
        WindowBehavior.Close();
    }

    ~UpdateView()
    {
        _vm.Dispose();
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>
        {
            WindowButtonConfig.Create(ButtonUpdateClicked, UpdateResource.Update, UpdateResource.Update),
            WindowButtonConfig.Create(ButtonCloseClicked, UpdateResource.Close, UpdateResource.Close)
        };
    }

    /// <summary>
    /// It is async void because it overrides a void member. Update awaits the whole download and
    /// install, and while that runs, Close can still signal cancellation through the view model.
    /// </summary>
    public override async void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(ButtonUpdateClicked))
        {
            await _vm.DownloadAsync();
        }
        else if (args.UiAction.Equals(ButtonCloseClicked))
        {
            // Signals cancellation and drops the handler before the result is set and the window
            // closes.
            await OnClosedAsync();
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        Subscribe();
        if (_updateInfo.HasNoValue)
        {
            WindowBehavior.SetEnabled(ButtonUpdateClicked, false);
        }
        else
        {
            WindowBehavior.SetEnabled(ButtonUpdateClicked, true);
        }
    }

    public override Task OnSaveAsync()
    {
        // The dialog holds no editable data, so it only reports that nothing is unsaved.
        HasUnsavedChanges = false;
        return Task.CompletedTask;
    }

    public override async Task OnClosedAsync()
    {
        await _vm.Cancel();
        _vm.DownloadFinished -=  OnDownloadFinished;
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
