/*
 * Lets the user pick the object that an HMI bind item will be bound to, by drilling down from the
 * first plant of the current project. LoadItems drives every step. Given a plant, hardware zone or
 * sequence, it lists category names. Given a category name, it lists that category's objects.
 * Given anything else, it treats the item as the binding target. Double-click and the Bind button
 * both pass the selected item to LoadItems, while a history of visited steps lets Back retrace the
 * path and Reset return to the plant. The chosen object is stored in the bind item's Tag and the
 * window closes.
 */
namespace GarreZa.Pages.HmiPages.View;

#region Imports ...

using Project.Service;
using Bridelor.Core;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows;
using Windows;
using System.Windows.Input;

#endregion Imports ...

public partial class HmiPageBindView : ContainerWindowUserControl
{
    /// <summary>
    /// Receives the chosen object in its Tag; its shape type decides whether non-boolean parameters
    /// are refused.
    /// </summary>
    private readonly Bridelor.Core.BridelorCreatorTypes.HMIPage.HMIBindItem _hmiBindItem;

    /// <summary>
    /// A single collection reused as the list box source; each navigation step clears and refills
    /// it instead of replacing it.
    /// </summary>
    private readonly System.Collections.ObjectModel.ObservableCollection<object> _bindList;
    /// <summary>
    /// The navigation path used by Back: category strings, hardware zones and sequences in the
    /// order visited. It holds no duplicates and never the plant itself.
    /// </summary>
    private readonly List<object> _history;

    /// <summary>
    /// The hardware zone and sequence opened last; the HwZone and Seq category strings read from
    /// these, so which zone's sequences appear depends on the last zone chosen.
    /// </summary>
    private BridelorCreatorHwZone _selectedHwZone;
    private BridelorCreatorSequence _selectedSeq;
    private ICurrentProjectService _projectService;
    private bool _isBindableObject;

    public HmiPageBindView(Bridelor.Core.BridelorCreatorTypes.HMIPage.HMIBindItem hmiBindItem)
    {
        this.InitializeComponent();

        this.Initialize<ViewModel.HmiPageBindViewModel>();

        _projectService = Calsavex.AppFactory.AppServices.GetService<ICurrentProjectService>();
        this._hmiBindItem = hmiBindItem;
        this._bindList = new System.Collections.ObjectModel.ObservableCollection<object>();
        // Placeholder instances keep these fields non-null before any zone or sequence has been
        // opened.
        this._selectedHwZone = new BridelorCreatorHwZone();
        this._selectedSeq = new BridelorCreatorSequence();
        this._history = new List<object>();
        // Starts at the root, which lists the first plant's five category names.
        this.LoadItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
    }

    private void RadListBoxBind_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (sender is RadListBox lb && lb.SelectedItem is not null)
        {
            // Double-clicking navigates into the item, or binds it if it is neither a container
            // nor a category name.
            this.LoadItems(lb.SelectedItem);
        }
    }

    private void LoadItems(object selectedItem)
    {
        // Reset on every call; only the default branch sets it, which marks the item as a bind
        // target rather than a navigation step.
        _isBindableObject = false;
        switch (selectedItem)
        {
            case BridelorCreatorPlant p:
                {
                    this._bindList.Clear();
                    this._bindList.Add("Hardware Zones");
                    this._bindList.Add("Plant Parameters");
                    this._bindList.Add("Plant TcmzFatalFaults");
                    this._bindList.Add("Plant TcmzGateFortressFaults");
                    this._bindList.Add("Plant TcmzWarningFaults");
                    break;
                }
            case BridelorCreatorHwZone h:
                {
                    this._bindList.Clear();
                    this._bindList.Add("Sequences");
                    this._bindList.Add("HwZone Parameters");
                    this._bindList.Add("HwZone TcmzFatalFaults");
                    this._bindList.Add("HwZone TcmzGateFortressFaults");
                    this._bindList.Add("HwZone TcmzWarningFaults");
                    this._selectedHwZone = h;
                    break;
                }
            case BridelorCreatorSequence s:
                {
                    this._bindList.Clear();
                    this._bindList.Add("Seq Zones");
                    this._bindList.Add("Seq Parameters");
                    this._bindList.Add("Seq CMZ");
                    this._selectedSeq = s;
                    break;
                }
            // Category strings refill the list with the matching collection. The Plant ones always
            // read the first plant, and the HwZone and Seq ones read the last selected zone or
            // sequence.
            case "Hardware Zones":
                {
                    this._bindList.Clear();
                    foreach (var hwZone in this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].HwZones)
                        this._bindList.Add(hwZone);
                    break;
                }
            case "Sequences":
                {
                    this._bindList.Clear();
                    foreach (var seq in this._selectedHwZone.Sequences)
                        this._bindList.Add(seq);
                    break;
                }
            case "Plant Parameters":
                {
                    this._bindList.Clear();
                    foreach (var param in this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].Parameters)
                        this._bindList.Add(param);
                    break;
                }
            case "Plant TcmzFatalFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzFatalFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "Plant TcmzGateFortressFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzGateFortressFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "Plant TcmzWarningFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._projectService.CurrentProjectSettings.BridelorCreatorPlants[0].TcmzWarningFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "HwZone Parameters":
                {
                    this._bindList.Clear();
                    foreach (var param in this._selectedHwZone.Parameters)
                        this._bindList.Add(param);
                    break;
                }
            case "HwZone TcmzFatalFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._selectedHwZone.TcmzFatalFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "HwZone TcmzGateFortressFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._selectedHwZone.TcmzGateFortressFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "HwZone TcmzWarningFaults":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._selectedHwZone.TcmzWarningFaults)
                        this._bindList.Add(cmz);
                    break;
                }
            case "Seq Zones":
                {
                    this._bindList.Clear();
                    foreach (var zone in this._selectedSeq.Zones)
                        this._bindList.Add(zone);
                    break;
                }
            case "Seq Parameters":
                {
                    this._bindList.Clear();
                    foreach (var param in this._selectedSeq.Parameters)
                        this._bindList.Add(param);
                    break;
                }
            case "Seq CMZ":
                {
                    this._bindList.Clear();
                    foreach (var cmz in this._selectedSeq.CMZ)
                        this._bindList.Add(cmz);
                    break;
                }
            // Any other item, such as a parameter or fault, is a leaf: the list is left unchanged
            // and the item is bound below.
            default:
                {
                    this._isBindableObject = true;
                    break;
                }
        }

        // Example: from the plant, choosing Hardware Zones, then zone Z, then Sequences gives a
        // history of [Hardware Zones, Z, Sequences]; an item already present is not added again.
        if (!this._history.Contains(selectedItem) && !this._isBindableObject && selectedItem.GetType() != typeof(BridelorCreatorPlant))
        {
            this._history.Add(selectedItem);
        }

        if (this._isBindableObject)
        {
            SetBindingObject(selectedItem);
        }

        this.RadListBoxBind.ItemsSource = this._bindList;
        this.RadListBoxBind.Refresh();
    }

    private void RadButtonReset_Click(object sender, RoutedEventArgs e)
    {
        // Clearing first means the next Back starts over from the plant.
        this._history.Clear();
        this.LoadItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
    }

    private void RadButtonBack_Click(object sender, RoutedEventArgs e)
    {
        // Drops the current step and reloads the one before it. With the example history, Back
        // removes Sequences and reloads Z's categories; from a single entry, it returns to the
        // plant.
        if (this._history.Count > 1)
        {
            this._history.RemoveAt(this._history.Count - 1);
            this.LoadItems(this._history.ElementAt(this._history.Count - 1));
        }
        else
        {
            this._history.Clear();
            this.LoadItems(_projectService.CurrentProjectSettings.BridelorCreatorPlants[0]);
        }
    }

    private void RadListBoxBind_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // The selection is cleared before the list box handles each mouse press.
        this.RadListBoxBind.SelectedItems.Clear();
    }

    /// <summary>
    /// When the alert is shown, the method returns without setting Tag, so the window stays open
    /// for another choice.
    /// </summary>
    private void SetBindingObject(object selectedItem)
    {
        // Check if a 1 bit shape is bound with 16 bit value
        if (selectedItem is BridelorCreatorParameter { IsTypeNotBool: true } && this._hmiBindItem.IsBooleanShape)
        {
            BridelorMessageBox.ShowAlertMessage($"Only boolean values can be bound to {_hmiBindItem.Type} Shape");
            return;
        }
        // The result is handed over through Tag before the window closes.
        this._hmiBindItem.Tag = selectedItem;
        WindowBehavior.Close();
    }

    #region ContainerWindowUserControl

    public override void OnClosed()
    {
    }

    /// <summary>
    /// No window buttons are configured here; the returned list is empty.
    /// </summary>
    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        var buttons = new List<WindowButtonConfig>();
        return buttons;
    }

    public override void OnButtonClicked(UiActionEventArgs args)
    {
        if (args.ButtonId.Equals(ButtonBindClicked))
        {
            this.ButtonBind_Clicked();
        }
    }

    /// <summary>
    /// A fixed identifier that OnButtonClicked compares against to recognise the Bind action.
    /// </summary>
    public static UiActionId ButtonBindClicked { get; } = new(Guid.Parse("b88f77dc-5bb3-400a-95a5-bc726f8be5aa"));

    private void ButtonBind_Clicked()
    {
        // Takes the same path as double-click: a container or category navigates, and a leaf is
        // bound.
        if (this.RadListBoxBind.SelectedItem is not null)
        {
            this.LoadItems(this.RadListBoxBind.SelectedItem);
        }
        else
        {
            BridelorMessageBox.ShowAlertMessage("There is no item selected.");
        }
    }

    #endregion ContainerWindowUserControl
}
