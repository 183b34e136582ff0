/*
 * Shows driver template entries in a Telerik grid through a view model. It exposes the selected
 * entry and an event raised when a row is double-clicked. The double-click handler walks up from
 * the clicked element to its grid row and raises the event with that row's entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Calsavex.Aspects.Metalama.Synchronize;
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Dto;
using GarreZa.Driver.DriverEditor.Model;
using GarreZa.Driver.DriverEditor.ViewModel;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Driver.DriverEditor.View;

/// <summary>
/// Interaction logic for FunctionSelectionView.xaml
/// </summary>
public partial class FunctionSelectionView : UserControlBase
{
    private readonly FunctionSelectionViewModel _vm;
    
    /// <summary>
    /// Read straight from the view model, so it follows the grid's selection as the view model
    /// tracks it.
    /// </summary>
    internal DriverTemplateTableEntry SelectedDriverTemplate => _vm.SelectedDriverTemplate;
    
    internal Amarok.Events.Event<DriverTemplateTableEntry> ItemDoubleClicked => _eventSourceItemDoubleClicked.Event;
    /// <summary>
    /// RaiseItemDoubleClicked fires this source, and subscribers attach through ItemDoubleClicked.
    /// </summary>
    internal readonly Amarok.Events.EventSource<DriverTemplateTableEntry> _eventSourceItemDoubleClicked = new Amarok.Events.EventSource<DriverTemplateTableEntry>();

    
    internal FunctionSelectionView(List<DriverTemplateTableEntry> driverOverviewInformations)
    {
        InitializeComponent();
        _vm = Initialize<FunctionSelectionViewModel, List<DriverTemplateTableEntry>>(driverOverviewInformations);
    }
    
    private void RadGridViewFunctionsSelection_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (e.OriginalSource is FrameworkElement source)
        {
            // A double-click outside a data row, such as on a header or in empty space, finds no
            // row or a row whose DataContext is not an entry, and it is ignored.
            var row = source.ParentOfType<GridViewRow>();
            if (row?.DataContext is not DriverTemplateTableEntry drivdata) return;
            RaiseItemDoubleClicked(drivdata);
        }
    }

    [ExitLockSynchronization]
    private void RaiseItemDoubleClicked(DriverTemplateTableEntry item)
    {
        _eventSourceItemDoubleClicked.Invoke(item);
    }
}
