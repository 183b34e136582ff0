/*
 * Lets the user pick one memory-set zone from a grid. The ZonesMemSet setter only binds the grid
 * and does not rebuild columns. Instead of the well-known OK id, the view uses its own action id,
 * ButtonSelectClicked: selection toggles that action and updates SelectedZoneMemSet, and the
 * action or a double-click closes the host with a true result. Cancel closes with false, and every
 * call goes straight to WindowBehavior, so a host must be attached first.
 */
using GarreZa.Windows;

using Bridelor.Core;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace GarreZa.Pages.Parameters.View;

public partial class SelectZoneMemView : ContainerWindowUserControl
{
    public SelectZoneMemView()
    {
        InitializeComponent();
        base.Initialize<GarreZa.Pages.Parameters.ViewModel.SelectZoneMemViewModel>();
    }

    /// <summary>
    /// A static property initialised once from a fixed GUID, so SetEnabled and the Equals check in
    /// OnButtonClicked always see the same id.
    /// </summary>
    public static UiActionId ButtonSelectClicked { get; } = new UiActionId(new Guid("fa61c125-a2c8-4f8e-adc0-84a599785728"));
    ObservableCollection<BridelorCreatorZoneMemSet> zonesMemSet;

    public ObservableCollection<BridelorCreatorZoneMemSet> ZonesMemSet
    {
        get => zonesMemSet;
        // Swapping the collection rebinds the grid's rows but leaves the existing columns in
        // place.
        set
        {
            zonesMemSet = value;
            RadGridViewZones.ItemsSource = zonesMemSet;
        }
    }

    public BridelorCreatorZoneMemSet SelectedZoneMemSet { get; set; }
    /// <summary>
    /// Select is enabled only while the selection is a BridelorCreatorZoneMemSet; otherwise it is
    /// disabled and the selection cleared.
    /// </summary>
    private void RadGridViewZones_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
    {
        if (RadGridViewZones.SelectedItem is not null)
        {
            BridelorCreatorZoneMemSet zone = RadGridViewZones.SelectedItem as BridelorCreatorZoneMemSet;
            if (zone is not null)
            {
                WindowBehavior.SetEnabled(ButtonSelectClicked, true);
                SelectedZoneMemSet = zone;
                return;
            }
        }
        WindowBehavior.SetEnabled(ButtonSelectClicked, false);
        SelectedZoneMemSet = null;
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

    private void RadGridViewZones_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (RadGridViewZones.SelectedItem != null &&
            RadGridViewZones.SelectedItem is BridelorCreatorZoneMemSet)
        {
            ButtonSelect_Clicked();
        }
    }

    /// <summary>
    /// Only this view's own select id confirms; the well-known OK id is not handled here and falls
    /// through like any other unknown id.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId.Equals(ButtonSelectClicked))
        {
            ButtonSelect_Clicked();
        }
        else if (args.ButtonId.Equals(WellKnownUiActionEvents.ButtonCancelClicked))
        {
            WindowBehavior.DialogResult = false;
            WindowBehavior.Close();
        }
    }

    /// <summary>
    /// Closes with a true result only while a memory-set zone is selected; otherwise the click is
    /// ignored.
    /// </summary>
    private void ButtonSelect_Clicked()
    {
        if (SelectedZoneMemSet is not null)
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
    /// Returns a new empty list on each call, so this view adds no button configuration for its
    /// select id.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        List<WindowButtonConfig> config = new List<WindowButtonConfig>();
        return config;
    }
}
