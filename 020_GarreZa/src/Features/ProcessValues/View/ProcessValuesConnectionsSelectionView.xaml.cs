using Bridelor.Project.Model.Ids;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.ViewModel;
using GarreZa.Windows;

namespace GarreZa.Features.ProcessValues.View;

/// <summary>
/// Picks one process value connection of the solution. The dialog closes with a positive result
/// on OK once a row is selected, and with a negative one on Cancel.
/// </summary>
public partial class ProcessValuesConnectionsSelectionView : ContainerWindowUserControl
{
    private readonly ProcessValuesConnectionsSelectionViewModel _vm;

    internal ProcessValueConnectionTableEntry? SelectedProcessValueConnection => _vm.SelectedProcessValueConnection;

    public ProcessValuesConnectionsSelectionView()
    {
        InitializeComponent();
        // The view model lists the first connection collection of the solution, whatever id it is
        // given.
        _vm = Initialize<ProcessValuesConnectionsSelectionViewModel, ProcessValueConnectionCollectionId>(new ProcessValueConnectionCollectionId(Guid.Empty));
    }

    public override IEnumerable<WindowButtonConfig> GetButtons() => [WindowButtonConfig.Ok(), WindowButtonConfig.Cancel()];

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked) && _vm.SelectedProcessValueConnection is not null)
        {
            WindowBehavior.DialogResult = true;
        }
        else if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
        }
    }
}
