/*
 * Lets the user pick one input zone from a read-only grid that shows its virtual input settings.
 * Assigning Zones rebuilds six columns and rebinds the grid. Selection keeps SelectedZoneIn and
 * the OK button in step, OK or a double-click on a zone closes the host with a true result, and
 * Cancel closes it with false. Unlike DisplayZonesView, no WindowBehavior call is null-checked, so
 * a host must be attached before any button or close event arrives as well.
 */
using GarreZa.Windows;

using Bridelor.Core;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace GarreZa.Pages.Parameters.View;

public partial class SelectZoneInView : ContainerWindowUserControl
{
    public SelectZoneInView()
    {
        InitializeComponent();
        base.Initialize<GarreZa.Pages.Parameters.ViewModel.SelectZoneMemViewModel>();
    }

    ObservableCollection<IBridelorCreatorZoneIn> zones;

    public ObservableCollection<IBridelorCreatorZoneIn> Zones
    {
        get => zones;
        // The grid is bound here and again at the end of InitView, so it always ends bound to the
        // new collection; assigning null leaves the grid empty.
        set
        {
            zones = value;
            RadGridViewZones.ItemsSource = zones;
            InitView();
        }
    }

    /// <summary>
    /// Builds six read-only columns. Inverted is a checkbox column bound to VirtualInputInverted,
    /// and the other five are text columns for name, group, input, input mode and the fully
    /// qualified input.
    /// </summary>
    private void InitView()
    {
        RadGridViewZones.Columns.Clear();
        // ItemsSource stays null while the columns are replaced and is restored from the zones
        // field at the end.
        RadGridViewZones.ItemsSource = null;
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Name", DataMemberBinding = new System.Windows.Data.Binding("Name"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Group Name", DataMemberBinding = new System.Windows.Data.Binding("GroupName"), IsReadOnly = true });

        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Input", DataMemberBinding = new System.Windows.Data.Binding("VirtualInput"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewCheckBoxColumn() { Header = "Inverted", DataMemberBinding = new System.Windows.Data.Binding("VirtualInputInverted"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Input Mode", DataMemberBinding = new System.Windows.Data.Binding("InputMode"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Input Fully Qualified", DataMemberBinding = new System.Windows.Data.Binding("VirtualInputFullyQualified"), IsReadOnly = true });
        RadGridViewZones.ItemsSource = zones;
    }

    public IBridelorCreatorZoneIn SelectedZoneIn { get; set; }
    /// <summary>
    /// OK is enabled only while the selection is an IBridelorCreatorZoneIn; otherwise OK is disabled
    /// and SelectedZoneIn is cleared. WindowBehavior must be set before any selection happens.
    /// </summary>
    private void RadGridViewZones_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
    {
        if (RadGridViewZones.SelectedItem is not null)
        {
            IBridelorCreatorZoneIn zone = RadGridViewZones.SelectedItem as IBridelorCreatorZoneIn;
            if (zone is not null)
            {
                WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, true);
                SelectedZoneIn = zone;
                return;
            }
        }
        WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);
        SelectedZoneIn = null;
    }

    /// <summary>
    /// Uses the same five-name filter and ellipsis trimming as the other zone views; names match
    /// exactly.
    /// </summary>
    private void RadGridViewZones_AutoGeneratingColumn(object sender, Telerik.Windows.Controls.GridViewAutoGeneratingColumnEventArgs e)
    {
        e.Column.TextTrimming = TextTrimming.CharacterEllipsis;

        if (e.ItemPropertyInfo.Name == "VariableNameFullyQualified" ||
            e.ItemPropertyInfo.Name == "VariableName" ||
            e.ItemPropertyInfo.Name == "DriverConnected" ||
            e.ItemPropertyInfo.Name == "LoadedValue" ||
            e.ItemPropertyInfo.Name == "Number")
        {
            e.Cancel = true;
        }
    }
 
    /// <summary>
    /// A double-click on empty space or on a row that is not an IBridelorCreatorZoneIn leaves the
    /// dialog open.
    /// </summary>
    private void RadGridViewZones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if(RadGridViewZones.SelectedItem != null &&
            RadGridViewZones.SelectedItem is IBridelorCreatorZoneIn)
        {
            ButtonSelect_Clicked();
        }
    }

    /// <summary>
    /// OK shares the select path with a double-click, Cancel closes with a false result, and any
    /// other button id is ignored.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            ButtonSelect_Clicked();
        }
        else if(args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    /// <summary>
    /// With no input zone selected, OK does nothing and the dialog stays open.
    /// </summary>
    private void ButtonSelect_Clicked()
    {
        if(SelectedZoneIn is not null)
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
    }

    public override void OnClosed()
    {
        // Writes false whatever the selection; this throws if WindowBehavior is null.
        WindowBehavior.DialogResult = false;
    }

    /// <summary>
    /// Returns a new empty list on each call, so this view contributes no button configurations.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        List<WindowButtonConfig> config = new List<WindowButtonConfig>();
        return config;
    }
}
