/*
 * Holds the UI state for how an input signal is read: digital, or analog against a parameter. In
 * analog mode it also holds the analog function and, for the window function, a low and a high
 * limit parameter. Every setter raises PropertyChanged only on a real change. SelectDigital and
 * SelectAnalogParameter switch Mode together with the IsDigital and IsAnalogParameter flags and
 * clear the settings that no longer apply. Which window fields survive in analog mode depends on
 * AnalogFunction at the moment of the call.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.ViewModel;

namespace GarreZa.Property.Model;

internal class InputModeSelection : INotifyPropertyChanged
{
    private SignalModeType _mode;
    /// <summary>
    /// Starts in the digital shape, with all three parameter ids built from Guid.Empty; _mode
    /// itself starts at its enum's default value.
    /// </summary>
    private bool _isDigital = true;
    private bool _isAnalogParameter;
    private bool _isWindowFunction;
    private AnalogFunction _analogFunction;
    private ParameterId _analogSetpointParameterId = new(System.Guid.Empty);
    private ParameterId _windowLimitLowParameterId = new(System.Guid.Empty);
    private ParameterId _windowLimitHighParameterId = new(System.Guid.Empty);
    /// <summary>
    /// Both option lists stay null until a caller assigns them.
    /// </summary>
    private IReadOnlyList<SelectionValue<AnalogFunction>> _analogFunctionInstances;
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

    [Notify] public bool IsWindowFunction
    {
        get => _isWindowFunction;
        set { if (value != _isWindowFunction) { _isWindowFunction = value; OnPropertyChanged(nameof(IsWindowFunction)); } }
    }

    [Notify] public AnalogFunction AnalogFunction
    {
        get => _analogFunction;
        set { if (value != _analogFunction) { _analogFunction = value; OnPropertyChanged(nameof(AnalogFunction)); } }
    }

    [Notify] public ParameterId AnalogSetpointParameterId
    {
        get => _analogSetpointParameterId;
        set { if (value != _analogSetpointParameterId) { _analogSetpointParameterId = value; OnPropertyChanged(nameof(AnalogSetpointParameterId)); } }
    }

    [Notify] public ParameterId WindowLimitLowParameterId
    {
        get => _windowLimitLowParameterId;
        set { if (value != _windowLimitLowParameterId) { _windowLimitLowParameterId = value; OnPropertyChanged(nameof(WindowLimitLowParameterId)); } }
    }

    [Notify] public ParameterId WindowLimitHighParameterId
    {
        get => _windowLimitHighParameterId;
        set { if (value != _windowLimitHighParameterId) { _windowLimitHighParameterId = value; OnPropertyChanged(nameof(WindowLimitHighParameterId)); } }
    }

    public IReadOnlyList<SelectionValue<AnalogFunction>> AnalogFunctionInstances
    {
        get => _analogFunctionInstances;
        // Static Equals skips the notification when both references are the same or both are null;
        // for ObservableCollection this is a reference comparison.
        set { if (!Equals(_analogFunctionInstances, value)) { _analogFunctionInstances = value; OnPropertyChanged(nameof(AnalogFunctionInstances)); } }
    }

    public ObservableCollection<SelectionValue<ParameterId>> ParameterInstances
    {
        get => _parameterInstances;
        set { if (!Equals(_parameterInstances, value)) { _parameterInstances = value; OnPropertyChanged(nameof(ParameterInstances)); } }
    }

    /// <summary>
    /// Returns every analog-specific field to its starting value, including AnalogFunction reset to
    /// default, so the flags and ids agree with the digital mode.
    /// </summary>
    internal void SelectDigital()
    {
        Mode = SignalModeType.Digital;
        IsDigital = true;
        IsAnalogParameter = false;
        IsWindowFunction = false;
        AnalogFunction = default;
        AnalogSetpointParameterId = new ParameterId(System.Guid.Empty);
        WindowLimitLowParameterId = new ParameterId(System.Guid.Empty);
        WindowLimitHighParameterId = new ParameterId(System.Guid.Empty);
    }

    /// <summary>
    /// Leaves AnalogFunction and AnalogSetpointParameterId as they are. IsWindowFunction is
    /// recomputed from the current AnalogFunction, so AnalogFunction has to be set before this
    /// call. For example, with AnalogFunction equal to Window the flag becomes true and both limit
    /// ids are kept. With any other function the flag is false and both limits are cleared.
    /// </summary>
    internal void SelectAnalogParameter()
    {
        Mode = SignalModeType.AnalogParameter;
        IsDigital = false;
        IsAnalogParameter = true;
        IsWindowFunction = AnalogFunction == AnalogFunction.Window;
        if (!IsWindowFunction)
        {
            WindowLimitLowParameterId = new ParameterId(System.Guid.Empty);
            WindowLimitHighParameterId = new ParameterId(System.Guid.Empty);
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// The null-conditional raise makes no call when nothing is subscribed.
    /// </summary>
    protected void OnPropertyChanged(string name)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
