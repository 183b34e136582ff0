/*
 * Hosts the Bridelor tags info view model, built from the connection settings it is given. The
 * control offers no window buttons of its own and closes its window only on the OK-clicked UI
 * action. Its save, close, reload and command hooks do nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Calsavex.Connectivity.Common;
using GarreZa.Features.TargetSystem.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;

namespace GarreZa.Features.TargetSystem.View;

/// <summary>
/// Interaction logic for BridelorTagsInfoView.xaml
/// </summary>
public partial class BridelorTagsInfoView : ContainerWindowUserControl
{
  #region Fields

  private readonly BridelorTagsInfoViewModel _vm;

  #endregion

  #region Constructor

  public BridelorTagsInfoView(IConnectionSettings settings)
  {
    InitializeComponent();
    // The settings are passed straight into the view model. InitializeComponent runs first, so the
    // XAML controls exist before the view model is attached.
    _vm = Initialize<BridelorTagsInfoViewModel, IConnectionSettings>(settings);
  }

  #endregion

  #region Window

  public override IEnumerable<WindowButtonConfig> GetButtons()
  {
    // An empty list means this control adds no buttons of its own to the hosting window.
    return new List<WindowButtonConfig>();
  }

  public override void OnButtonClicked(UiActionEventArgs args)
  {
    // Any UI action other than OK-clicked is ignored.
    if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
      WindowBehavior.Close();
  }

  #endregion

  #region Base Overrides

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
    return Task.FromResult(EditorCommandResponse.Empty());
  }

  #endregion
}
