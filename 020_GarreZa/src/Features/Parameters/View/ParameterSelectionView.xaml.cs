/*
 * Shows the parameters of one collection as a grouped tree in select mode and lets a dialog return
 * the chosen entry. The view model is created from the collection id and the type filter. The
 * callback passed to Initialize maps the view model's parameters and groups into the tree. Tree
 * selection flows back into the view model, and the Select button closes the dialog only when the
 * view model holds a selection. Callers read SelectedParameter after the dialog has closed.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.View;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.Parameters.ViewModel;
using GarreZa.Windows;

namespace GarreZa.Features.Parameters.View;

/// <summary>
/// Picks one parameter, listed by groups. Without a collection every parameter of the solution is
/// offered; UNKNOWN offers every type.
/// </summary>
public partial class ParameterSelectionView : ContainerWindowUserControl
{
    /// <summary>
    /// Ties the Select button built in GetButtons to the check in OnButtonClicked, so both must use
    /// this same value.
    /// </summary>
    private static readonly UiActionId ButtonSelectClicked = new(Guid.Parse("5B0E7C8A-4F43-4C2B-9D5E-2B6B1F0C7A11"));

    private readonly ParameterSelectionViewModel _vm;
    /// <summary>
    /// Created as a field initializer before the constructor body runs, so it exists when the
    /// constructor places it into GroupedItemsUserControl.
    /// </summary>
    private readonly GroupedItemsControl _groupedItemsControl = new(GroupedItemsControlConfig.SelectMode());

    public ParameterTableEntry? SelectedParameter => _vm.SelectedParameter;

    public ParameterSelectionView() : this(new ParameterCollectionId(Guid.Empty), PlcOpenSimpleDataTypes.UNKNOWN)
    {
    }

    public ParameterSelectionView(ParameterCollectionId parameterCollectionId, PlcOpenSimpleDataTypes plcOpenTypeFilter)
    {
        InitializeComponent();
        GroupedItemsUserControl.Content = _groupedItemsControl;
        _groupedItemsControl.SelectionChanged += GroupedItemsControl_SelectionChanged;
        // The callback fills the tree from the view model's Parameters and Groups through
        // GroupedItemsMapper.
        _vm = Initialize<ParameterSelectionViewModel, (ParameterCollectionId, PlcOpenSimpleDataTypes)>(
            (parameterCollectionId, plcOpenTypeFilter),
            vm => _groupedItemsControl.SetItems(GroupedItemsMapper.Map(vm.Parameters, vm.Groups)));
    }

    private void GroupedItemsControl_SelectionChanged(object? sender, Maybe<GroupedTreeViewItemInfo> e)
    {
        // An empty Maybe leaves the view model's selection as it was, so SelectedParameter keeps
        // the last chosen entry.
        if (e.HasValue)
        {
            _vm.SetSelectedParameter(e.Value);
        }
    }

    public override IEnumerable<WindowButtonConfig> GetButtons()
    {
        // OnButtonClicked reacts only to ButtonSelectClicked. The Cancel entry is the standard
        // button.
        return new List<WindowButtonConfig>
        {
            WindowButtonConfig.Create(ButtonSelectClicked, "Select", "Select", true, true),
            WindowButtonConfig.Cancel()
        };
    }

    /// <summary>
    /// Without a selected parameter the dialog stays open.
    /// </summary>
    public override void OnButtonClicked(UiActionEventArgs args)
    {
        // Any other action, or Select with nothing chosen, leaves DialogResult untouched.
        if (args.UiAction.Equals(ButtonSelectClicked) && _vm.SelectedParameter is not null)
        {
            WindowBehavior.DialogResult = true;
        }
    }
}
