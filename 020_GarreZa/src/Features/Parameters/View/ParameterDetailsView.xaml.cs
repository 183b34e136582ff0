/*
 * Edits one parameter table entry and reports each committed change through DetailsUpdated. The
 * constructor builds the view model from the group collection id, the entry and the full list. It
 * then adds validation rules to the text box bindings and subscribes to two sources: the view
 * model's group changes and the entry's own property changes. Both sources lead to DetailsUpdated,
 * so a listener hears about value edits and group moves alike. The subscriptions are removed and
 * the view model is disposed only when the control unloads.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using Bridelor.Project.Model.Ids;
using Calsavex.Wpf.View;
using GarreZa.Features.Parameters.Common.Model;
using GarreZa.Features.Parameters.Common.Validation;
using GarreZa.Features.Parameters.ViewModel;

namespace GarreZa.Features.Parameters.View;

/// <summary>
/// Edits the selected parameter of the parameter editor. Each committed change is reported through
/// DetailsUpdated.
/// </summary>
public partial class ParameterDetailsView : UserControlBase
{
    private readonly ParameterDetailsViewModel _vm;
    private readonly ParameterTableEntry _parameter;

    public event EventHandler<ParameterTableEntry>? DetailsUpdated;

    public ParameterDetailsView(GroupInfoCollectionId groupInfoCollectionId, ParameterTableEntry parameter, ObservableCollection<ParameterTableEntry> parameters)
    {
        InitializeComponent();
        _parameter = parameter;
        // Initialize runs after InitializeComponent, so the named controls and their bindings
        // already exist. The tuple carries the three constructor arguments to the view model.
        _vm = Initialize<ParameterDetailsViewModel, (GroupInfoCollectionId, ParameterTableEntry, ObservableCollection<ParameterTableEntry>)>((groupInfoCollectionId, parameter, parameters));
        _vm.GroupChanged += OnGroupChanged;
        _parameter.PropertyChanged += OnParameterChanged;

        // The name rule is the only one that also gets the whole collection. Every rule gets the
        // entry being edited.
        AddRule(TextBoxName, new ParameterUniqueNameValidationRule { Parameters = parameters, Parameter = parameter });
        AddRule(TextBoxInitialValue, new ParamterInitialValueValidationRule { Parameter = parameter });
        AddRule(TextBoxUnit, new ParameterUnitValidationRule { Parameter = parameter });
        AddRule(TextBoxLimitMin, new ParameterLimitMinValidationRule { Parameter = parameter });
        AddRule(TextBoxLimitMax, new ParameterLimitMaxValidationRule { Parameter = parameter });
        // Without Detach, the entry's PropertyChanged and the view model's GroupChanged would keep
        // calling into a view that is no longer shown.
        Unloaded += (_, _) => Detach();
    }

    /// <summary>
    /// Adds the rule to the Text binding declared in XAML. If a text box has no such binding,
    /// GetBinding returns null and the rule is not added.
    /// </summary>
    private static void AddRule(TextBox textBox, ValidationRule rule) =>
        BindingOperations.GetBinding(textBox, TextBox.TextProperty)?.ValidationRules.Add(rule);

    private void OnGroupChanged(object? sender, ParameterTableEntry parameter) => DetailsUpdated?.Invoke(this, parameter);

    /// <summary>
    /// Only edits of stored values count; the flags computed from them are skipped, and a group
    /// change is reported by the view model.
    /// </summary>
    private void OnParameterChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Reflection decides which changes count. A property with a setter counts as a stored
        // value. A get-only property gives CanWrite false, and a null name becomes "", for which
        // GetProperty finds nothing. Group is excluded because OnGroupChanged already reports it;
        // without the check it would be reported twice.
        if (e.PropertyName != nameof(ParameterTableEntry.Group) && typeof(ParameterTableEntry).GetProperty(e.PropertyName ?? string.Empty)?.CanWrite == true)
        {
            DetailsUpdated?.Invoke(this, _parameter);
        }
    }

    private void Detach()
    {
        _vm.GroupChanged -= OnGroupChanged;
        _parameter.PropertyChanged -= OnParameterChanged;
        // Disposed only after both handlers are removed, so neither handler can run against a
        // disposed view model.
        _vm.Dispose();
    }
}
