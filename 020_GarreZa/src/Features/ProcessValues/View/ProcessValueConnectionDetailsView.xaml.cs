/*
 * Hosts the editor for one process value connection, whose view model is built from that entry and
 * the full list of connections. The name box is bound in code so that its validation rules can see
 * that list and the entry being edited. Once the control has loaded, changing the connection type,
 * leaving the name or description box, or a change of the view model's target raises
 * DetailsUpdated with the current entry. Dispose undoes every subscription made here.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.ViewModel;
using GarreZa.Validations;
using Calsavex.Wpf.View;
using GarreZa.Features.ProcessValues.Validation;

namespace GarreZa.Features.ProcessValues.View;

/// <summary>
/// Interaction logic for ProcessValueConnectionDetailsView.xaml
/// </summary>
public partial class ProcessValueConnectionDetailsView : UserControlBase
{
    /// <summary>
    /// Always carries the view model's current entry, whatever triggered it.
    /// </summary>
    internal EventHandler<ProcessValueConnectionTableEntry>? DetailsUpdated;
    private readonly ProcessValueConnectionDetailsViewModel _vm;
    
    internal ProcessValueConnectionDetailsView(ProcessValueConnectionTableEntry processValueConnection, 
        ObservableCollection<ProcessValueConnectionTableEntry> connections)
    {
        InitializeComponent();
        _vm = Initialize<ProcessValueConnectionDetailsViewModel, 
            (ProcessValueConnectionTableEntry, ObservableCollection<ProcessValueConnectionTableEntry>)>((processValueConnection, connections));
        _vm.TargetChanged += OnTargetChanged;

        // Add validation for the name
        AddNameValidationRule(TextBoxName);
    }

    private void AddNameValidationRule(TextBox textBox)
    {
        // PropertyChanged makes both rules run on every keystroke rather than only when focus
        // leaves the box.
        var myBinding = new Binding("ProcessValueConnection.Name")
        {
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            ValidatesOnExceptions = true,
            NotifyOnValidationError = true,
        };
        myBinding.ValidationRules.Add(new PlcConformNameRule());
        // Holds the collection and entry the view model had when this binding was built.
        myBinding.ValidationRules.Add(new ProcessValueConnectionUniqueNameValidationRule()
        {
            Connections = _vm.Connections,
            CurrentConnection = _vm.ProcessValueConnection,
        });
        textBox.SetBinding(TextBox.TextProperty, myBinding);
    }

    /// <summary>
    /// Performs name validation
    /// </summary>
    private void ValidateName()
    {
        // Trigger the updating of the source 
        var bindingExpression = TextBoxName.GetBindingExpression(TextBox.TextProperty);
        // Pushing the unchanged text through the rules right after loading shows an invalid or
        // duplicate name as an error before the user edits anything.
        bindingExpression?.UpdateSource();
    }

    private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
    {
        ValidateName();
        ComboBoxConnectionType.SelectionChanged += ComboBoxSelectionChanged;
        TextBoxName.LostFocus += TextBoxLostFocus;
        TextBoxDescription.LostFocus += TextBoxLostFocus;
    }
    
    private void OnTargetChanged(object? sender, ProcessValueConnectionTableEntry e)
    {
        DetailsUpdated?.Invoke(this, _vm.ProcessValueConnection);
    }

    private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Requires both an added and a removed item, so a first selection from nothing raises no
        // update, and reselecting the same item is ignored.
        if (e.AddedItems.Count > 0 && e.RemovedItems.Count > 0 && e.AddedItems[0] != e.RemovedItems[0])
        {
            DetailsUpdated?.Invoke(this, _vm.ProcessValueConnection);
        }
    }

    private void TextBoxLostFocus(object sender, RoutedEventArgs e)
    {
        // Raised on every focus loss, even if the text was not changed.
        DetailsUpdated?.Invoke(this, _vm.ProcessValueConnection);
    }
    
    /// <summary>
    /// Because this hides the base method with new, a call made through a UserControlBase reference
    /// runs only the base Dispose and skips these unsubscriptions.
    /// </summary>
    public new void Dispose()
    {
        // IMPORTANT! Dispose to prevent memory leak
        base.Dispose();
        ComboBoxConnectionType.SelectionChanged -= ComboBoxSelectionChanged;
        TextBoxName.LostFocus -= TextBoxLostFocus;
        TextBoxDescription.LostFocus -= TextBoxLostFocus;
        _vm.TargetChanged -= OnTargetChanged;
        _vm.Dispose();
    }
}
