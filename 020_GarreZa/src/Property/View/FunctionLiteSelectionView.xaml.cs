/*
 * Hosts a view model for a FunctionLiteSelection value: the view model is filled from Item.Value
 * when the control loads, and each selection change it raises is written back to Item.Value and
 * forwarded to the grid as an edit event.
 */
using System.Windows;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.View;

/// <summary>
/// Control for the <see cref="FunctionLiteSelection"/> property editor.
/// </summary>
public partial class FunctionLiteSelectionView : PropertyUserControl
{
    private FunctionLiteSelectionViewModel _vm;

    public FunctionLiteSelectionView()
    {
        InitializeComponent();

        _vm = new FunctionLiteSelectionViewModel();
        RootPanel.DataContext = _vm;

        _vm.SelectionChanged += (s, args) =>
        {
            // Changes that arrive while no Item is bound are dropped, not stored.
            if (Item == null)
                return;
            Item.Value = args.NewValue;
            RaiseItemChangedEvent(new PropertyEditEndedEventArgs
            {
                OldValue = args.OldValue,
                NewValue = args.NewValue,
                PropertyName = Item.Name
            });
        };

        Loaded += (s, e) =>
        {
            if (Item?.Value is FunctionLiteSelection selection)
                _vm.Populate(selection);
        };
    }
}
