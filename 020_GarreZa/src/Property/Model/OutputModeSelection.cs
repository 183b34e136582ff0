/*
 * Holds the UI state for how an output signal is written: digital, or analog driven by a setpoint
 * parameter chosen from ParameterInstances. Each setter notifies only on a real change. The two
 * Select methods switch Mode and the matching flags as one step.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.Model;

internal class OutputModeSelection : INotifyPropertyChanged
{
    private SignalModeType _mode;
    /// <summary>
    /// Starts in the digital shape, with IsDigital true and the setpoint id built from Guid.Empty.
    /// </summary>
    private bool _isDigital = true;
    private bool _isAnalogParameter;
    private ParameterId _analogSetpointParameterId = new(System.Guid.Empty);
    private ObservableCollection<SelectionValue<ParameterId>> _parameterInstances;

    public SignalModeType Mode
    {
        get => _mode;
        set
        {
            if (_mode != value)
            {
                _mode = value;
                OnPropertyChanged(nameof(Mode));
            }
        }
    }

    [Notify] public bool IsDigital
    {
        get => _isDigital;
        set { if (value != _isDigital) { _isDigital = value; OnPropertyChanged(nameof(IsDigital)); } }
    }

    [Notify] public bool IsAnalogParameter
    {
        get => _isAnalogParameter;
        set { if (value != _isAnalogParameter) { _isAnalogParameter = value; OnPropertyChanged(nameof(IsAnalogParameter)); } }
    }

    [Notify] public ParameterId AnalogSetpointParameterId
    {
        get => _analogSetpointParameterId;
        set { if (value != _analogSetpointParameterId) { _analogSetpointParameterId = value; OnPropertyChanged(nameof(AnalogSetpointParameterId)); } }
    }

    public ObservableCollection<SelectionValue<ParameterId>> ParameterInstances
    {
        get => _parameterInstances;
        // This is a reference check for ObservableCollection, so assigning the same instance
        // raises nothing.
        set { if (!Equals(_parameterInstances, value)) { _parameterInstances = value; OnPropertyChanged(nameof(ParameterInstances)); } }
    }

    /// <summary>
    /// Clears the setpoint id along with the switch to Digital.
    /// </summary>
    internal void SelectDigital()
    {
        Mode = SignalModeType.Digital;
        IsDigital = true;
        IsAnalogParameter = false;
        AnalogSetpointParameterId = new ParameterId(System.Guid.Empty);
    }

    /// <summary>
    /// Unlike SelectDigital, this clears nothing, so a setpoint id already held is kept. Right
    /// after a digital switch, that id is the Guid.Empty one until a caller sets another.
    /// </summary>
    internal void SelectAnalogParameter()
    {
        Mode = SignalModeType.AnalogParameter;
        IsDigital = false;
        IsAnalogParameter = true;
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    protected void OnPropertyChanged(string name)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
