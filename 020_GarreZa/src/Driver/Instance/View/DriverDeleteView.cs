/*
 * Confirmation dialog for deleting one driver from a collection. The constructor hands the
 * collection id and the selected id/name pair to a view model and puts the driver's name into the
 * message. On OK the view model deletes the driver, and then the window closes with a true result.
 * Cancel closes it with false. The editor lifecycle overrides do nothing except clear the unsaved
 * flag on save.
 */
using GarreZa.Driver.Instance.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Windows;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.Instance.View;

public partial class DriverDeleteView : ContainerWindowUserControl
{
    private readonly DriverDeleteViewModel _vm;

    public DriverDeleteView(FunctionInstanceCollectionId collectionId, KeyValuePair<FunctionInstanceId, string> selectedItem)
    {
        InitializeComponent();
        // This runs after InitializeComponent and receives both arguments as one tuple. The
        // returned view model is kept so that the OK handler can call it.
        _vm = Initialize<DriverDeleteViewModel, (FunctionInstanceCollectionId collectionId, KeyValuePair<FunctionInstanceId, string> selectedItem)>((collectionId, selectedItem));
        SetMainText(selectedItem.Value);
    }

    private void SetMainText(string driverName)
    {
        // The resource text is a format string, and the driver name fills its first placeholder.
        TextBlockMain.Text = string.Format(DriversResource.DriverDeleteView_Message, driverName);
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        return new List<WindowButtonConfig>();
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            _vm.DeleteDriver();
            // The result is set before Close, so whoever opened the dialog sees true once it
            // returns.
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
            return;
        }
        // Any action other than OK or Cancel is ignored, and the window stays open.
        if (args.UiAction.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    public override Task OnSaveAsync()
    {
        HasUnsavedChanges = false;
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
}
