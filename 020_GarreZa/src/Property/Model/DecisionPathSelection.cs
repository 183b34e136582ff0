/*
 * Holds the UI state for choosing where a decision path reads from: a zone, a parameter or a
 * variable, plus an inversion flag. Each property raises PropertyChanged only when its value
 * actually changes, so bound views are not refreshed by repeated writes of the same value.
 * SelectZone, SelectParameter and SelectVariable switch the source as one step. Each one sets
 * Source, flips the three Is…Selected flags so that exactly one is true, clears the ids of the two
 * sources not chosen, and recomputes SelectionLabel from the new Source. The instance collections
 * are filled from outside and are only stored and announced here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.Model;

internal class DecisionPathSelection : INotifyPropertyChanged
{
    /// <summary>
    /// The three choices offered for Source, each pairing a display text from PropertyResource with
    /// its enum value; a caller can replace the whole list through SourceOptions.
    /// </summary>
    private IReadOnlyList<SelectionValue<DecisionPathSelectionSource>> _dataSourceOptions =
    [
        new()
        {
            DisplayText = PropertyResource.DecisionPathView_Zone,
            Value = DecisionPathSelectionSource.Zone
        },
        new()
        {
            DisplayText = PropertyResource.DecisionPathView_Parameter,
            Value = DecisionPathSelectionSource.Parameter
        },
        new()
        {
            DisplayText = PropertyResource.DecisionPathView_Variable,
            Value = DecisionPathSelectionSource.Variable
        }
    ];

    private DecisionPathSelectionSource _source;
    /// <summary>
    /// These defaults match the zone choice: the zone flag is true and the label is the zone name,
    /// while the other two flags start false.
    /// </summary>
    private bool _isZoneSelected = true;
    private bool _isParameterSelected;
    private bool _isVariableSelected;
    private string _selectionLabel = PropertyResource.DecisionPathView_ZoneName;
    /// <summary>
    /// The three collections stay null until a caller assigns them, so the getters return null
    /// before that.
    /// </summary>
    private ObservableCollection<SelectionValue<ZoneId>> _zoneInstances;
    private ObservableCollection<SelectionValue<ParameterId>> _parameterInstances;
    private ObservableCollection<SelectionValue<System.Guid>> _variableInstances;
    /// <summary>
    /// Each selected id starts as an id built from Guid.Empty, the same value the Select methods
    /// write when they clear a source that is not chosen.
    /// </summary>
    private ZoneId _selectedZoneId = new(System.Guid.Empty);
    private ParameterId _selectedParameterId = new(System.Guid.Empty);
    private System.Guid _selectedVariableId = System.Guid.Empty;
    private bool _isInverted;

    public IReadOnlyList<SelectionValue<DecisionPathSelectionSource>> SourceOptions
    {
        get => _dataSourceOptions;
        set
        {
            // Static object.Equals is true when both references are the same or both are null, so
            // reassigning the current list raises nothing.
            if (Equals(_dataSourceOptions, value))
                return;
            _dataSourceOptions = value;
            OnPropertyChanged(nameof(SourceOptions));
        }
    }

    [Notify] public DecisionPathSelectionSource Source
    {
        get => _source;
        set
        {
            // Because of this change check, calling SelectZone twice in a row raises events only
            // the first time.
            if (value != _source)
            {
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }
    }

    [Notify] public bool IsZoneSelected
    {
        get => _isZoneSelected;
        set
        {
            if (value != _isZoneSelected)
            {
                _isZoneSelected = value;
                OnPropertyChanged(nameof(IsZoneSelected));
            }
        }
    }

    [Notify] public bool IsParameterSelected
    {
        get => _isParameterSelected;
        set
        {
            if (value != _isParameterSelected)
            {
                _isParameterSelected = value;
                OnPropertyChanged(nameof(IsParameterSelected));
            }
        }
    }

    [Notify] public bool IsVariableSelected
    {
        get => _isVariableSelected;
        set
        {
            if (value != _isVariableSelected)
            {
                _isVariableSelected = value;
                OnPropertyChanged(nameof(IsVariableSelected));
            }
        }
    }

    [Notify] public string SelectionLabel
    {
        get => _selectionLabel;
        set
        {
            if (value != _selectionLabel)
            {
                _selectionLabel = value;
                OnPropertyChanged(nameof(SelectionLabel));
            }
        }
    }

    public ObservableCollection<SelectionValue<ZoneId>> ZoneInstances
    {
        get => _zoneInstances;
        set
        {
            // ObservableCollection does not override Equals, so this is a reference check. A
            // different collection holding the same items still replaces the old one and notifies.
            // Changes inside a collection are reported by the collection itself, not by this
            // setter.
            if (Equals(_zoneInstances, value))
                return;
            _zoneInstances = value;
            OnPropertyChanged(nameof(ZoneInstances));
        }
    }

    public ObservableCollection<SelectionValue<ParameterId>> ParameterInstances
    {
        get => _parameterInstances;
        set
        {
            if (Equals(_parameterInstances, value))
                return;
            _parameterInstances = value;
            OnPropertyChanged(nameof(ParameterInstances));
        }
    }

    public ObservableCollection<SelectionValue<System.Guid>> VariableInstances
    {
        get => _variableInstances;
        set
        {
            if (Equals(_variableInstances, value))
                return;
            _variableInstances = value;
            OnPropertyChanged(nameof(VariableInstances));
        }
    }

    [Notify] public ZoneId SelectedZoneId
    {
        get => _selectedZoneId;
        set
        {
            if (value != _selectedZoneId)
            {
                _selectedZoneId = value;
                OnPropertyChanged(nameof(SelectedZoneId));
            }
        }
    }

    [Notify] public ParameterId SelectedParameterId
    {
        get => _selectedParameterId;
        set
        {
            if (value != _selectedParameterId)
            {
                _selectedParameterId = value;
                OnPropertyChanged(nameof(SelectedParameterId));
            }
        }
    }

    [Notify] public System.Guid SelectedVariableId
    {
        get => _selectedVariableId;
        set
        {
            if (value != _selectedVariableId)
            {
                _selectedVariableId = value;
                OnPropertyChanged(nameof(SelectedVariableId));
            }
        }
    }

    /// <summary>
    /// IsInverted does not depend on the source choice, and none of the Select methods touch it.
    /// </summary>
    [Notify] public bool IsInverted
    {
        get => _isInverted;
        set
        {
            if (value != _isInverted)
            {
                _isInverted = value;
                OnPropertyChanged(nameof(IsInverted));
            }
        }
    }

    /// <summary>
    /// Leaves SelectedZoneId as it is and clears the parameter and variable ids. Source is set
    /// before SelectionLabel because the label is mapped from Source; if the two were swapped, the
    /// label would name the previous source.
    /// </summary>
    internal void SelectZone()
    {
        Source = DecisionPathSelectionSource.Zone;
        IsZoneSelected = true;
        IsParameterSelected = false;
        IsVariableSelected = false;
        SelectedParameterId = new ParameterId(System.Guid.Empty);
        SelectedVariableId = System.Guid.Empty;
        SelectionLabel = DecisionPathSelectionSourceMapper.MapToLabel(Source);
    }

    /// <summary>
    /// Follows the same sequence for the parameter source. For example, right after SelectZone this
    /// raises Source, IsZoneSelected and IsParameterSelected, then SelectedZoneId if it held a
    /// zone, and SelectionLabel if the mapped label differs. IsVariableSelected and
    /// SelectedVariableId stay silent because they are already false and Guid.Empty.
    /// </summary>
    internal void SelectParameter()
    {
        Source = DecisionPathSelectionSource.Parameter;
        IsZoneSelected = false;
        IsParameterSelected = true;
        IsVariableSelected = false;
        SelectedZoneId = new ZoneId(System.Guid.Empty);
        SelectedVariableId = System.Guid.Empty;
        SelectionLabel = DecisionPathSelectionSourceMapper.MapToLabel(Source);
    }

    /// <summary>
    /// Mirrors the other two for the variable source; here SelectedVariableId is the one id left
    /// untouched.
    /// </summary>
    internal void SelectVariable()
    {
        Source = DecisionPathSelectionSource.Variable;
        IsZoneSelected = false;
        IsParameterSelected = false;
        IsVariableSelected = true;
        SelectedZoneId = new ZoneId(System.Guid.Empty);
        SelectedParameterId = new ParameterId(System.Guid.Empty);
        SelectionLabel = DecisionPathSelectionSourceMapper.MapToLabel(Source);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Raises the event synchronously on the caller's thread; the null-conditional call makes it do
    /// nothing when there are no subscribers.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
