/*
 * Describes one parameter entry as a bindable object carrying its identity, naming, PLC data type
 * and display settings. Every settable property follows the same pattern. It compares the incoming
 * value with its backing field using !=, and only on a difference stores the value and raises
 * PropertyChanged with the property's nameof name. LimitMin and LimitMax are getter-only, so they
 * raise no notifications and are not settable through this class's public surface.
 */
using Calsavex.Aspects.Metalama.Notification;
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using System.ComponentModel;

namespace GarreZa.Pages.Parameters.Model;

[NotifyAll]
internal class ParameterInfo : INotifyPropertyChanged
{
    private ParameterId? _id = null;
    public ParameterId? Id
    {
        get { return _id; }
        // The != uses whatever equality ParameterId defines. Null to null raises nothing.
        set { if (value != _id) { _id = value; OnPropertyChanged(nameof(Id)); } }
    }

    private int _number;
    public int Number { get { return _number; } set { if (value != _number) { _number = value; OnPropertyChanged(nameof(Number)); } } }

    private string? _name;
    /// <summary>
    /// For strings, != compares values ordinally and case-sensitively, so reassigning an equal
    /// string raises no event.
    /// </summary>
    public string? Name { get { return _name; } set { if (value != _name) { _name = value; OnPropertyChanged(nameof(Name)); } } }

    /// <summary>
    /// The null! initializer lets this non-nullable field start as null, so VariableName reads null
    /// until it is first assigned.
    /// </summary>
    private string _variableName = null!;
    public string VariableName { get { return _variableName; } set { if (value != _variableName) { _variableName = value; OnPropertyChanged(nameof(VariableName)); } } }

    private ParameterTwinCatType _twinCatDataType;
    public ParameterTwinCatType TwinCatDataType { get { return _twinCatDataType; } set { if (value != _twinCatDataType) { _twinCatDataType = value; OnPropertyChanged(nameof(TwinCatDataType)); } } }

    private string? _initialValue;

    public string? InitialValue { get { return _initialValue; } set { if (value != _initialValue) { _initialValue = value; OnPropertyChanged(nameof(InitialValue)); } } }

    /// <summary>
    /// Defaults to 80 until assigned.
    /// </summary>
    private int _plcStringLength = 80;
    public int PlcStringLength { get { return _plcStringLength; } set { if (value != _plcStringLength) { _plcStringLength = value; OnPropertyChanged(nameof(PlcStringLength)); } } }

    private string _hmiText = null!;
    /// <summary>
    /// The property is nullable, but the field is not. The value! suppresses the warning, so
    /// assigning null is stored and read back as null.
    /// </summary>
    public string? HmiText { get { return _hmiText; } set { if (value != _hmiText) { _hmiText = value!; OnPropertyChanged(nameof(HmiText)); } } }

    private double? _limitMin;
    /// <summary>
    /// Returns the backing field, which starts null and has no setter here.
    /// </summary>
    public double? LimitMin { get { return _limitMin; } }

    private double? _limitMax;
    public double? LimitMax { get { return _limitMax; } }

    private string? _unit;
    public string? Unit { get { return _unit; } set { if (value != _unit) { _unit = value; OnPropertyChanged(nameof(Unit)); } } }

    /// <summary>
    /// Starts at -1 until assigned.
    /// </summary>
    private int _decimalDigits = -1;
    public int DecimalDigits { get { return _decimalDigits; } set { if (value != _decimalDigits) { _decimalDigits = value; OnPropertyChanged(nameof(DecimalDigits)); } } }

    private string? _section = null;
    public string? Section { get { return _section; } set { if (value != _section) { _section = value; OnPropertyChanged(nameof(Section)); } } }

    private VarButtonMode _buttonMode = VarButtonMode.Ignore;
    public VarButtonMode ButtonMode { get { return _buttonMode; } set { if (value != _buttonMode) { _buttonMode = value; OnPropertyChanged(nameof(ButtonMode)); } } }

    private bool _disableInputInAutomatic;
    public bool DisableInputInAutomatic { get { return _disableInputInAutomatic; } set { if (value != _disableInputInAutomatic) { _disableInputInAutomatic = value; OnPropertyChanged(nameof(DisableInputInAutomatic)); } } }

    /// <summary>
    /// Raises PropertyChanged after the setter has stored the new value. With no subscribers the
    /// null-conditional call does nothing.
    /// </summary>
    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public event PropertyChangedEventHandler? PropertyChanged;
}
