/*
 * Shows a read-only grid of zones and lets the user pick one. Assigning Zones rebuilds four fixed
 * columns and binds the collection. Grid selection keeps SelectedZone and the OK button in step,
 * and OK or a qualifying double-click closes the host window with a true result. Every use of
 * WindowBehavior is null-checked, so the view also works without a host window. In that case a
 * double-click instead opens the selected zone's parent sequence system-layer pane and asks that
 * view to select the zone.
 */
using GarreZa.Windows;

using Bridelor.Core;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace GarreZa.Pages.Parameters.View;

public partial class DisplayZonesView : ContainerWindowUserControl
{
    public DisplayZonesView()
    {
        InitializeComponent();
        // The view model type passed here is SelectZoneMemViewModel, the same type the other two
        // zone pickers pass.
        base.Initialize<GarreZa.Pages.Parameters.ViewModel.SelectZoneMemViewModel>();
    }

    ObservableCollection<BridelorCreatorZoneBase> zones;

    public ObservableCollection<BridelorCreatorZoneBase> Zones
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
    /// Clears whatever columns exist and adds exactly four read-only columns, bound to Name,
    /// GroupName, ParentSequence and ZoneInfo.
    /// </summary>
    private void InitView()
    {
        RadGridViewZones.Columns.Clear();
        // ItemsSource stays null while the columns are replaced and is restored from the zones
        // field afterwards.
        RadGridViewZones.ItemsSource = null;
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Name", DataMemberBinding = new System.Windows.Data.Binding("Name"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Group Name", DataMemberBinding = new System.Windows.Data.Binding("GroupName"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Parent Sequence", DataMemberBinding = new System.Windows.Data.Binding("ParentSequence"), IsReadOnly = true });
        RadGridViewZones.Columns.Add(new Telerik.Windows.Controls.GridViewDataColumn() { Header = "Info", DataMemberBinding = new System.Windows.Data.Binding("ZoneInfo"), IsReadOnly = true });
        RadGridViewZones.ItemsSource = zones;
    }

    public BridelorCreatorZoneBase SelectedZone { get; set; }
    /// <summary>
    /// Keeps SelectedZone and the OK button in step: OK is enabled only while the selected row is a
    /// BridelorCreatorZoneBase, and an empty or foreign selection clears both.
    /// </summary>
    private void RadGridViewZones_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
    {
        if (RadGridViewZones.SelectedItem is not null)
        {
            BridelorCreatorZoneBase zone = RadGridViewZones.SelectedItem as BridelorCreatorZoneBase;
            if (zone is not null)
            {
                if (WindowBehavior is not null) WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, true);
                SelectedZone = zone;
                return;
            }
        }
        if (WindowBehavior is not null) WindowBehavior.SetEnabled(WellKnownUiActionEvents.ButtonOkClicked, false);
        SelectedZone = null;
    }

    /// <summary>
    /// Every generated column gets ellipsis trimming, and the five listed properties get no column;
    /// names match exactly and are case-sensitive.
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

    private void RadGridViewZones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // With a host window, a double-click confirms like OK, but only when the selected row also
        // implements IBridelorCreatorZoneIn.
        if (WindowBehavior is not null)
        {
            if (RadGridViewZones.SelectedItem != null &&
                RadGridViewZones.SelectedItem is IBridelorCreatorZoneIn)
            {
                ButtonSelect_Clicked();
            }
        }
        else if (SelectedZone is not null && SelectedZone.ParentSequence is not null && SelectedZone.ParentSequence.SystemLayerDocumentPane is not null)
        {
            // If the pane is not a RadDocumentPane or its Content is not a
            // SequenceSystemLayerView, the `as` casts yield null and the double-click does
            // nothing.
            GarreZa.Pages.SequenceEditors.View.SequenceSystemLayerView  sequenceSystemLayerView = (SelectedZone.ParentSequence.SystemLayerDocumentPane as Telerik.Windows.Controls.RadDocumentPane)?.Content as GarreZa.Pages.SequenceEditors.View.SequenceSystemLayerView;
            if (sequenceSystemLayerView is not null)
            {
                // The wait cursor covers both opening the pane in the centre and selecting the
                // zone; setting it to null afterwards restores the inherited cursor.
                Cursor = System.Windows.Input.Cursors.Wait;
                Global.MainWindow.OpenDocumentInCenter((Telerik.Windows.Controls.RadDocumentPane)SelectedZone.ParentSequence.SystemLayerDocumentPane);
                sequenceSystemLayerView.TryToSelectZone(SelectedZone);
                Cursor = null;
            }
        }
    }

    /// <summary>
    /// OK follows the same select path as a double-click, and Cancel closes with a false result.
    /// Any other button id is ignored, and so is Cancel when no host is attached.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonOkClicked))
        {
            ButtonSelect_Clicked();
        }
        else if(args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            if (WindowBehavior is not null)
            {
                WindowBehavior.DialogResult = false;
                WindowBehavior.Close();
            }
        }
    }

    /// <summary>
    /// Closes with a true result only when both a zone is selected and a host exists; otherwise the
    /// dialog stays open.
    /// </summary>
    private void ButtonSelect_Clicked()
    {
        if (SelectedZone is not null && WindowBehavior is not null)
        {
            WindowBehavior.DialogResult = true;
            WindowBehavior.Close();
        }
    }

    /// <summary>
    /// Writes false to DialogResult whenever a host is attached, whatever the current selection.
    /// </summary>
    public override void OnClosed()
    {
        if (WindowBehavior is not null)
        {
            WindowBehavior.DialogResult = false;
        }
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
