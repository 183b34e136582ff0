/*
 * Code-behind for an editor that lists process value connections in a Telerik grid. Columns are
 * generated from ProcessValueConnectionTableEntry, and new rows start with a fresh id and the
 * Parameter type. Buttons in each row either clear the row's ItemSelection or open a modal dialog
 * that picks a parameter from the view model's Parameters. After each cell edit, the picker is
 * enabled or disabled according to the connection type. Saving is left to the view model. Closing,
 * reloading and editor commands do nothing.
 */
using Bridelor.Project.Model.Ids;
using GarreZa.Controls.Grid;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.ViewModel;
using GarreZa.Shell.View.Editor;
using GarreZa.Shell.View.Editor.View;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace GarreZa.Features.ProcessValues.View
{
    /// <summary>
    /// Interactienlogica voor ProcessValuesConnectionsManagementView.xaml
    /// </summary>
    public partial class ProcessValuesConnectionsManagementView : EditorElementUserControl
    {
        /// <summary>
        /// The view model supplies the parameter list for the picker and performs the save.
        /// </summary>
        private readonly ProcessValuesConnectionsManagementViewModel _vm;

        public ProcessValuesConnectionsManagementView(ProcessValueConnectionCollectionId id)
        {
            InitializeComponent();

            // Initialize runs after InitializeComponent, so the view model is created once the
            // XAML elements exist.
            _vm = Initialize<ProcessValuesConnectionsManagementViewModel, ProcessValueConnectionCollectionId>(id);
        }
        private void RadGridViewProcessValueConnectionsManagement_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            GridViewColumnHelper.AutoGenerate<ProcessValueConnectionTableEntry>(e, this);
        }

        private void ClearItemSelection_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.DataContext is ProcessValueConnectionTableEntry data)
                {
                    // The old selection is replaced by a new ItemSelection rather than edited,
                    // which drops both its display text and its id.
                    data.SelectedItem = new ItemSelection();
                }
            }
        }

        private void OpenSelectItem_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                if (button.DataContext is ProcessValueConnectionTableEntry data)
                {
                    // The picker opens only for Parameter connections; for any other type the
                    // click does nothing.
                    if(data.ConnectionType.Equals(Bridelor.Project.Model.Types.ProcessValueConnectionType.Parameter))
                    {
                        var parameters = _vm.Parameters;

                        // The view model's ParameterDto list is mapped into table entries for the
                        // selection dialog.
                        var selectedParameter = SelectParameter(ParameterTableEntryMapper.Map(parameters));
                        // If the dialog is cancelled, the row's current selection stays as it is.
                        if(selectedParameter.HasValue)
                        {
                            // The existing SelectedItem is updated in place: its name is shown and
                            // its Guid is stored as the reference.
                            data.SelectedItem.DisplayText = selectedParameter.Value.Name;
                            data.SelectedItem.Id = selectedParameter.Value.Id.Guid;
                        }
                    }
                }
            }
        }

        private Calsavex.Shared.Types.Maybe.Maybe<ParameterTableEntry> SelectParameter(List<ParameterTableEntry> parameters)
        {
            var windowConfig = Windows.ContainerWindowConfig
                .DefaultNoButtonResizeByContent(GarreZa.Features.Parameters.ParametersResource.SelectParameterView_Title, "");


            var parameterView = new GarreZa.Features.Parameters.View.ParameterSelectionView();

            var window = new Windows.ContainerWindow(windowConfig, parameterView);

            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var dialogResult = window.ShowDialog();

            // ShowDialog returns a nullable bool, so both null and false count as a cancel.
            if (dialogResult.HasValue && dialogResult.Value == true)
            {
                return (Calsavex.Shared.Types.Maybe.Maybe<ParameterTableEntry>)parameterView.SelectedParameter;
            }

            return Calsavex.Shared.Types.Maybe.Maybe.Nothing<ParameterTableEntry>();
        }

        private void RadGridViewProcessValueConnectionsManagement_AddingNewDataItem(object sender, GridViewAddingNewEventArgs e)
        {
            // Each added row gets a new Guid and starts as a Parameter connection, so its picker
            // can be used straight away.
            e.NewObject = new ProcessValueConnectionTableEntry()
            {
                Id = new ProcessValueConnectionId(Guid.NewGuid()),
                Name = "NewProcessValueConnection",
                Description = string.Empty,
                ConnectionType = Bridelor.Project.Model.Types.ProcessValueConnectionType.Parameter,
                SelectedItem = new ItemSelection(),
            };
        }

        /// <summary>
        /// Runs after any cell edit, not only type changes, and keeps the picker button disabled
        /// while the type is None.
        /// </summary>
        private void RadGridViewProcessValueConnectionsManagement_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if(e.Cell.DataContext is ProcessValueConnectionTableEntry data)
            {
                if(data.ConnectionType.Equals(Bridelor.Project.Model.Types.ProcessValueConnectionType.None)) {
                    data.SelectedItem.IsEnabled = false;
                }
                else
                {
                    data.SelectedItem.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// There is nothing to release when the editor closes.
        /// </summary>
        public override Task OnClosedAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Reloading does nothing, so unsaved edits stay in the grid.
        /// </summary>
        public override Task ReloadAsync()
        {
            return Task.CompletedTask;
        }

        public override async Task OnSaveAsync()
        {
            await _vm.Save();
        }

        /// <summary>
        /// Every command gets an empty response.
        /// </summary>
        public override Task<IEditorCommandResponse> OnSendCommand(IEditorCommand command)
        {
            return Task.FromResult((IEditorCommandResponse)EditorCommandResponse.Empty());
        }
    }
}
