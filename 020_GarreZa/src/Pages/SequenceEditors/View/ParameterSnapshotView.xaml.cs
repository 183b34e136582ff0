/*
 * Code-behind for a WPF view that lists a snapshot's process set values in a Telerik grid and
 * copies the selected rows' values into the initial values of matching parameters in the current
 * project. Setting ProcessSetValuesFile binds the grid and enables row reordering. Selection
 * changes turn the apply button on or off. The click handler looks up each selected row by
 * variable name, formats the value by its type, and reports how many rows were copied.
 */
using System;
using System.Linq;
using Bridelor.Core;
using System.Windows;
using Calsavex.Wpf.View;
using Calsavex.AppFactory;
using Telerik.Windows;
using GarreZa.Project.Service;
using Telerik.Windows.Controls;
using GarreZa.Pages.SequenceEditors.ViewModel;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class ParameterSnapshotView
{
    #region Variables / Properties

    /// <summary>
    /// Resolved in the constructor; the click handler reads the current project settings through
    /// it.
    /// </summary>
    private ICurrentProjectService _projectService;

    private ProcessSetValuesFile processSetValuesFile;

    #endregion

    #region Constructor

    public ParameterSnapshotView()
    {
        InitializeComponent();
        Initialize<ParameterSnapshotViewModel>();

        _projectService = AppServices.GetService<ICurrentProjectService>();
    }

    #endregion

    #region Methods

    private void RadGridViewSeqZones_CellValidating(object sender, GridViewCellValidatingEventArgs e)
    {

    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {

    }

    #endregion

    public ProcessSetValuesFile ProcessSetValuesFile
    {
        get => processSetValuesFile;
        set
        {
            processSetValuesFile = value;
            // Rebinds the grid at once; a null value throws in InitView because it reads
            // ProcessSetValues.
            InitView(processSetValuesFile);
        }
    }

    private void InitView(ProcessSetValuesFile processSetValuesFile)
    {
        RadGridViewSeqZones.ItemsSource = processSetValuesFile.ProcessSetValues;
        RowReorderBehavior.SetIsEnabled(this.RadGridViewSeqZones, true);
    }

    private void RadGridViewSeqZones_SelectionChanged(object sender, SelectionChangeEventArgs e)
    {
        // The apply button is enabled only while at least one row is selected.
        if (RadGridViewSeqZones.SelectedItems != null && RadGridViewSeqZones.SelectedItems.Count > 0)
        {
            RadButtonApplyParameterInitValues.IsEnabled = true;
        }
        else
        {
            RadButtonApplyParameterInitValues.IsEnabled = false;
        }
    }

    private void RadButtonApplyParameterInitValues_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var count = 0;
            if (RadGridViewSeqZones.SelectedItems != null)
            {
                foreach (var item in RadGridViewSeqZones.SelectedItems)
                {
                    var selectedRow = (ProcessSetValue)item;

                    // Only the first entry of BridelorCreatorPlants is searched; rows whose name
                    // matches no parameter are skipped and not counted.
                    var parameter = this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllParameter.FirstOrDefault(p => p.VariableNameFullyQualified == selectedRow.Variable.Name);

                    if (parameter != null)
                    {
                        var valueString = selectedRow.Variable.Value.ToString();
                        if (!string.IsNullOrEmpty(valueString))
                        {
                            string convertedStringValue = string.Empty;

                            // Example: the string abc becomes 'abc', a double shown as 1,5 becomes
                            // 1.5, and any other type is stored as its ToString text.
                            switch (selectedRow.Variable.Value)
                            {
                                case string stringValue:
                                    convertedStringValue = "'" + valueString + "'";
                                    parameter.InitialValue = convertedStringValue;
                                    break;
                                case float floatValue:
                                case double doubleValue:
                                    convertedStringValue = valueString.Replace(",", ".");
                                    parameter.InitialValue = convertedStringValue;
                                    break;
                                default:
                                    convertedStringValue = valueString;
                                    parameter.InitialValue = valueString;
                                    break;
                            }
                        }

                        // Counts every matched parameter, including those left unchanged because
                        // the value text was empty.
                        count++;
                    }
                }

                // Compares matches to the whole selection, e.g. "3 of 5" when two selected names
                // have no parameter.
                BridelorMessageBox.ShowSuccessMessage($"Successfully copied {count} of {RadGridViewSeqZones.SelectedItems.Count} values to parameter initial values!");
            }
        }
        catch (Exception ex)
        {
            // Any exception, such as a selected item that is not a ProcessSetValue, ends the loop;
            // initial values set before it stay changed.
            Telemetry.TrackException(ex);
            BridelorMessageBox.ShowErrorMessageToConfirm("Bridelor Studio", $"Error occurred while copy parameter snapshot values to initial values! Type: {ex.GetType()} Message: {ex.Message}");
        }
    }
}
