/*
 * Shows editable parameter lists in a grid and enforces that list names are unique. Setting
 * ParameterLists stores the collection and makes it the grid's items source. That stored
 * collection is also what the name check searches. Column generation swaps three parameter columns
 * for read-only templated columns, and turns Type and Function into enum combo boxes. Deleting is
 * blocked whenever a selected item is a BridelorParameterListValue. Nested child grids get a
 * height limit and a search panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Bridelor.Core;
using GarreZa.Pages.SequenceEditors.ViewModel;
using Calsavex.Wpf.View;
using System.Windows.Data;
using System.Windows.Controls.Primitives;

namespace GarreZa.Pages.SequenceEditors.View;

public partial class SequenceParameterListsView : UserControlBase
{
    private ObservableCollection<BridelorParameterList> parameterLists;

    public SequenceParameterListsView()
    {
        // InitializeComponent runs first, so the XAML-defined grid exists before the view model
        // setup runs.
        InitializeComponent();

        Initialize<SequenceParameterListsViewModel>();
    }
    
    /// <summary>
    /// Only edits to the column headed "Name" are checked. Any other existing list with the same name
    /// rejects the new value. The check reads parameterLists, so ParameterLists must be set before
    /// editing starts.
    /// </summary>
    private void RadGridViewSeqParametersList_CellValidating(object sender, GridViewCellValidatingEventArgs e)
    {
        // The check matches the header text, so renaming the column header in XAML turns the check
        // off.
        if (e.Cell.Column.Header.ToString() == "Name")
        {
            foreach (var parameterList in parameterLists)
            {
                // ReferenceEquals skips the row being edited, so confirming its current name again
                // is allowed. Convert.ToString turns a null new value into an empty string. The
                // name comparison is case-sensitive.
                if (!ReferenceEquals(parameterList, e.Cell.DataContext) && parameterList.Name == Convert.ToString(e.NewValue))
                {
                    e.IsValid = false;
                    e.ErrorMessage = "There is another parameter list with the same name.";
                    return;
                }
            }
        }
    }

    public ObservableCollection<BridelorParameterList> ParameterLists
    {
        get => parameterLists;
        set
        {
            parameterLists = value; 
            // Assigning null here also clears the grid's items source.
            InitView(parameterLists);
        }
    }

    private void InitView(ObservableCollection<BridelorParameterList> parameterLists)
    {
        RadGridViewSeqParametersList.ItemsSource = parameterLists;
    }

    private void RadGridViewSeqParametersList_AutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
    {
        if (e.Column.UniqueName == "Parameter")
        {
            Binding b = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            GridViewDataColumn column = new GridViewDataColumn
            {
                CellTemplate =
                    (DataTemplate)System.Windows.Application.Current.FindResource(
                        "ParameterListParameterGridViewCell"),
                IsReadOnly = true,
                DataMemberBinding = b
            };
            e.Column = column;
        }

        if (e.Column.UniqueName == "WindowPositiveParameter")
        {
            Binding b = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            GridViewDataColumn column = new GridViewDataColumn
            {
                CellTemplate =
                    (DataTemplate)System.Windows.Application.Current.FindResource(
                        "ParameterListWindowPositiveParameterGridViewCell"),
                IsReadOnly = true,
                DataMemberBinding = b
            };
            e.Column = column;
        }

        if (e.Column.UniqueName == "WindowNegativeParameter")
        {
            Binding b = new Binding(((GridViewDataColumn)e.Column).DataMemberBinding.Path.Path);
            GridViewDataColumn column = new GridViewDataColumn
            {
                CellTemplate =
                    (DataTemplate)System.Windows.Application.Current.FindResource(
                        "ParameterListWindowNegativeParameterGridViewCell"),
                IsReadOnly = true,
                DataMemberBinding = b
            };
            e.Column = column;
        }


        // These two checks use the item property name, not the column's UniqueName. They still
        // match after the earlier blocks have replaced e.Column.
        if (e.ItemPropertyInfo.Name == "Type")
        {
            GridViewComboBoxColumn column = new GridViewComboBoxColumn
            {
                DataMemberBinding = new Binding("Type"),
                ItemsSource = Enum.GetValues(typeof(BridelorParameterListType))
            };

            e.Column = column;
        }

        if (e.ItemPropertyInfo.Name == "Function")
        {
            GridViewComboBoxColumn column = new GridViewComboBoxColumn
            {
                CellStyleSelector = new ParameterListFunctionStyleSelector(),
                DataMemberBinding = new Binding("Function"),
                IsReadOnlyBinding = new Binding("IsTypeOut"),
                ItemsSource = Enum.GetValues(typeof(BridelorCreatorZoneAnalogFunction))
            };
            e.Column = column;
        }
    }

    private void RadGridViewSeqParametersList_Deleting(object sender, GridViewDeletingEventArgs e)
    {
        if (e != null)
        {
            // If even one selected item is a BridelorParameterListValue, the whole delete is
            // cancelled, including any other items selected with it.
            foreach (object managedZone in e.Items)
            {
                if (managedZone is BridelorParameterListValue)
                {
                    e.Cancel = true;
                    return;
                }
            }
        }
    }

    private void RadGridViewSeqParametersList_DataLoading(object sender, GridViewDataLoadingEventArgs e)
    {
        GridViewDataControl dataControl = (GridViewDataControl)sender;
        // ParentRow is set only for child grids opened from a row of another grid. The top-level
        // grid keeps its own settings.
        if (dataControl.ParentRow != null)
        {
            // A height limit of 700 makes long child lists scroll inside the row instead of
            // stretching it.
            dataControl.MaxHeight = 700;
            dataControl.ShowSearchPanel = true;
        }
    }
}
