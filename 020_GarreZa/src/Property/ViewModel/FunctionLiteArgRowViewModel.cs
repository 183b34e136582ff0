using Bridelor.Project.Model.Ids;
using Calsavex.Wpf.ViewModel;
using GarreZa.Property.Model;

namespace GarreZa.Property.ViewModel;

/// <summary>
/// An argument of a function lite: the parameter chosen for its connection point among the instances
/// offered. A new choice is reported through OnSelectionChanged.
/// </summary>
internal class FunctionLiteArgRowViewModel : ViewModelBase
{
    private SelectionValue<ParameterId>? _selectedInstance;

    public string ArgumentName { get; init; } = string.Empty;

    public FunctionConnectionPointId ConnectionPointId { get; init; }

    public IEnumerable<SelectionValue<ParameterId>> Instances { get; init; } = [];

    public Action? OnSelectionChanged { get; init; }

    public SelectionValue<ParameterId>? SelectedInstance
    {
        get => _selectedInstance;
        set
        {
            if (Equals(_selectedInstance, value))
            {
                return;
            }

            _selectedInstance = value;
            OnPropertyChanged();
            OnSelectionChanged?.Invoke();
        }
    }
}
