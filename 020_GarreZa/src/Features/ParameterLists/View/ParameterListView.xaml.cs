/*
 * Wraps the parameter list grid, creating its view model with the collection id and forwarding
 * grid events to it. Selection changes are republished as one entry for the hosting editor.
 * Requests to insert a row are handled by the view model instead of the grid.
 */
using Calsavex.Wpf.View;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.ParameterLists.Model;
using GarreZa.Features.ParameterLists.ViewModel;
using System;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace GarreZa.Features.ParameterLists.View;

/// <summary>
/// Interaction logic for ParameterListView.xaml
/// </summary>
public partial class ParameterListView : UserControlBase
{
    private readonly ParameterListViewModel _vm;
    public event EventHandler<ParameterListEntry>? OnSingleItemSelected;
    public ParameterListView(ParameterListCollectionId parameterListCollectionId)
    {
        this.InitializeComponent();
        _vm = this.Initialize<ParameterListViewModel, ParameterListCollectionId>(parameterListCollectionId);
    }

    private void RadGridViewParameterList_AutoGeneratingColumn(object? sender, GridViewAutoGeneratingColumnEventArgs e)
    {
        // Columns are built by the shared helper from ParameterListEntry's properties instead of
        // the grid's defaults.
        Controls.Grid.GridViewColumnHelper.AutoGenerate<ParameterListEntry>(e, this);
    }

    private void RadGridViewParameterList_SelectionChanged(object? sender, SelectionChangeEventArgs e)
    {
        // This sends the view model's SelectedItem rather than the items in the event args.
        // Subscribers receive whatever that property holds, which can be null.
        OnSingleItemSelected?.Invoke(this, _vm.SelectedItem);
    }

    private void RadGridViewParameterList_AddingNewDataItem(object? sender, GridViewAddingNewEventArgs e)
    {
        // Cancelling stops the grid from inserting its own blank item. AddNewItem builds an entry
        // with one value per step and adds it to Items once its lookups finish.
        e.Cancel = true;
        _vm.AddNewItem();
    }
}
