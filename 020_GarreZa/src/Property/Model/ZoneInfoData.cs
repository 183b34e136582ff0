/*
 * Holds the editable state of one zone for a bound view and raises PropertyChanged only when a
 * stored value actually changes, so assigning the same value again produces no event. ZoneType
 * feeds two read-only flags, IsInOutZone and IsNotInOutZone, which are announced from its setter.
 * UpdateInput and UpdateOutput store the typed input or output text and rebuild the variable names
 * from SequenceName, ZoneName and the signal modes. UpdateName reapplies both, so SequenceName,
 * ZoneName and the signal modes should already hold their final values when it runs.
 */
namespace GarreZa.Property.Model;

using System;
using System.ComponentModel;
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.Project.Model.Types;

/// <summary>
/// Represents information about a zone and its signal modes.
/// </summary>
internal class ZoneInfoData : INotifyPropertyChanged
{
    private string _zoneName;
    private object _zoneTypeIcon;
    private string _variableName;
    private string _variableNameInput;
    private string _variableNameOutput;
    private string _zoneOriginInfo;
    private bool _isSystemZoneOrInverted;
    private string _input;
    private string _sequenceName;
    private string _output;
    private ZoneType _zoneType;
    private ZoneSignalMode _signalModeIn;
    private ZoneSignalMode _signalModeOut;

    [Notify]
    public string ZoneName
    {
        get => this._zoneName;
        set
        {
            // String != compares contents, not references, so re-setting identical text is ignored
            // just like the ordinal checks used by Input, SequenceName and Output.
            if (value != this._zoneName)
            {
                this._zoneName = value;
                this.OnPropertyChanged(nameof(this.ZoneName));
            }
        }
    }

    public object ZoneTypeIcon
    {
        get => this._zoneTypeIcon;
        set
        {
            // The static Equals copes with null on either side and otherwise defers to the icon
            // object's own Equals.
            if (Equals(this._zoneTypeIcon, value))
            {
                return;
            }

            this._zoneTypeIcon = value;
            this.OnPropertyChanged(nameof(this.ZoneTypeIcon));
        }
    }

    [Notify]
    public string VariableName
    {
        get => this._variableName;
        set
        {
            if (value != this._variableName)
            {
                this._variableName = value;
                this.OnPropertyChanged(nameof(this.VariableName));
            }
        }
    }

    [Notify]
    public string VariableNameInput
    {
        get => this._variableNameInput;
        set
        {
            if (value != this._variableNameInput)
            {
                this._variableNameInput = value;
                this.OnPropertyChanged(nameof(this.VariableNameInput));
            }
        }
    }

    [Notify]
    public string VariableNameOutput
    {
        get => this._variableNameOutput;
        set
        {
            if (value != this._variableNameOutput)
            {
                this._variableNameOutput = value;
                this.OnPropertyChanged(nameof(this.VariableNameOutput));
            }
        }
    }

    [Notify]
    public string ZoneOriginInfo
    {
        get => this._zoneOriginInfo;
        set
        {
            if (value != this._zoneOriginInfo)
            {
                this._zoneOriginInfo = value;
                this.OnPropertyChanged(nameof(this.ZoneOriginInfo));
            }
        }
    }

    [Notify]
    public bool IsSystemZoneOrInverted
    {
        get => this._isSystemZoneOrInverted;
        set
        {
            if (value != this._isSystemZoneOrInverted)
            {
                this._isSystemZoneOrInverted = value;
                this.OnPropertyChanged(nameof(this.IsSystemZoneOrInverted));
            }
        }
    }

    public string Input
    {
        get => this._input;
        set
        {
            if (string.Equals(this._input, value, StringComparison.Ordinal))
            {
                return;
            }

            this._input = value;
            this.OnPropertyChanged(nameof(this.Input));
        }
    }

    public string SequenceName
    {
        get => this._sequenceName;
        set
        {
            if (string.Equals(this._sequenceName, value, StringComparison.Ordinal))
            {
                return;
            }

            this._sequenceName = value;
            this.OnPropertyChanged(nameof(this.SequenceName));
        }
    }

    public string Output
    {
        get => this._output;
        set
        {
            if (string.Equals(this._output, value, StringComparison.Ordinal))
            {
                return;
            }

            this._output = value;
            this.OnPropertyChanged(nameof(this.Output));
        }
    }

    /// <summary>
    /// Has no backing field and is derived from ZoneType on every read, so its change events come
    /// only from the ZoneType setter.
    /// </summary>
    public bool IsInOutZone => this.ZoneType == ZoneType.InOut;

    public bool IsNotInOutZone => this.ZoneType != ZoneType.InOut;

    public ZoneType ZoneType
    {
        get => this._zoneType;
        set
        {
            if (this._zoneType == value)
            {
                return;
            }

            this._zoneType = value;
            // The two flags have no setters of their own, so without these calls a view bound to
            // them would not refresh when ZoneType changes.
            this.OnPropertyChanged(nameof(this.IsInOutZone));
            this.OnPropertyChanged(nameof(this.IsNotInOutZone));
            this.OnPropertyChanged(nameof(this.ZoneType));
        }
    }

    public ZoneSignalMode SignalModeIn
    {
        get => this._signalModeIn;
        set
        {
            if (this._signalModeIn == value)
            {
                return;
            }

            this._signalModeIn = value;
            this.OnPropertyChanged(nameof(this.SignalModeIn));
        }
    }

    public ZoneSignalMode SignalModeOut
    {
        get => this._signalModeOut;
        set
        {
            if (this._signalModeOut == value)
            {
                return;
            }

            this._signalModeOut = value;
            this.OnPropertyChanged(nameof(this.SignalModeOut));
        }
    }

    /// <summary>
    /// Output is handled after input, so VariableName ends up holding the output-based name, while
    /// VariableNameInput and VariableNameOutput each keep their own.
    /// </summary>
    internal void UpdateName()
    {
        this.UpdateInput(this.Input);
        this.UpdateOutput(this.Output);
    }

    internal void UpdateInput(string newValue)
    {
        this.Input = newValue;
        // Concat treats a null SequenceName as empty, so SequenceName "Seq1" with input "X" gives
        // "Seq1_IOs.X", and a null SequenceName gives "_IOs.X".
        var name = string.Concat(this.SequenceName, "_IOs.", newValue);

        if (!string.IsNullOrWhiteSpace(newValue))
        {
            this.VariableName = name;
            this.VariableNameInput = name;
            return;
        }

        // For null, empty or whitespace input the name falls back to the zone name with an "i_"
        // marker and the prefix for SignalModeIn, for example "Seq1_IOs.i_<prefix>_Zone1", while
        // Input itself stays blank.
        var prefix = HelperNames.GetDeclarationPrefix(this.SignalModeIn);
        this.VariableName = $"{this.SequenceName}_IOs.i_{prefix}_{this.ZoneName}";
        this.VariableNameInput = $"{this.SequenceName}_IOs.i_{prefix}_{this.ZoneName}";
    }

    internal void UpdateOutput(string newValue)
    {
        this.Output = newValue;
        var name = string.Concat(this.SequenceName, "_IOs.", newValue);

        if (!string.IsNullOrWhiteSpace(newValue))
        {
            this.VariableName = name;
            this.VariableNameOutput = name;
            return;
        }

        // The output fallback mirrors the input one but uses "o_" and the prefix for
        // SignalModeOut, and it overwrites whatever VariableName the input side last set.
        var prefix = HelperNames.GetDeclarationPrefix(this.SignalModeOut);
        this.VariableName = $"{this.SequenceName}_IOs.o_{prefix}_{this.ZoneName}";
        this.VariableNameOutput = $"{this.SequenceName}_IOs.o_{prefix}_{this.ZoneName}";
    }

    /// <inheritdoc />
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// With no subscribers the null-conditional call does nothing. Each event carries the sender
    /// and one property name.
    /// </summary>
    protected void OnPropertyChanged(string name) =>
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
