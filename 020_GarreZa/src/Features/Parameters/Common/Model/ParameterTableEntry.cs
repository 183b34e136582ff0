/*
 * Bindable model for one row of a parameter table. Each stored property follows one pattern:
 * compare with the backing field, store, then raise PropertyChanged through OnPropertyChanged. The
 * Is… flags have no storage and are computed from Type and PlcOpenType, so those two setters raise
 * extra notices for every flag that reads them. Display attributes build resource keys of the form
 * ParameterTableEntry_<Property>_DisplayName and _Description, which are looked up in
 * ParametersResource.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Pages.Helper;

namespace GarreZa.Features.Parameters.Common.Model;

/// <inheritdoc/>
[NotifyAll]
public class ParameterTableEntry() : INotifyPropertyChanged
{
    /// <summary>
    /// Backing fields start at their type defaults, since the empty primary constructor assigns
    /// nothing.
    /// </summary>
    private ParameterId _id;
    /// <inheritdoc />
    [Browsable(false)]
    public ParameterId Id
    {
        get => _id;
        set
        {
            // Equal values are skipped, so an assignment that repeats the current id sends no
            // notice to bindings.
            if (value != _id)
            {
                _id = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Required and init-only: every object initializer must set it, and it cannot change
    /// afterwards, which is why it has no backing field or change notice. Its label key resolves to
    /// ParameterTableEntry_VariableName_DisplayName.
    /// </summary>
    [Browsable(false)]
    [FullyQualifiedName]
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(VariableName)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(VariableName)}_Description")]
    public required string VariableName { get; init; }
    
    /// <summary>
    /// Defined as the negation of IsTypeBool, and only the exact BOOL type counts as bool. Example:
    /// PlcOpenType UNKNOWN gives IsTypeBool false and IsTypeNotBool true.
    /// </summary>
    [Browsable(false)]
    public bool IsTypeNotBool => !IsTypeBool;
    [Browsable(false)]
    public bool IsTypeBool => PlcOpenType == PlcOpenSimpleDataTypes.BOOL;
    
    /// <summary>
    /// Whether a type is numeric is decided entirely by PlcOpenValueValidator.IsNumericType.
    /// IsNumeric and IsNotNumeric are its two readings and are always opposite.
    /// </summary>
    [Browsable(false)]
    public bool IsNotNumeric => !PlcOpenValueValidator.IsNumericType(PlcOpenType);
    [Browsable(false)]
    public bool IsNumeric => PlcOpenValueValidator.IsNumericType(PlcOpenType);
    
    /// <summary>
    /// Needs both inputs. A parameter whose Type is not Input hides its limits whatever its data
    /// type, and an Input parameter shows them only when its type is numeric. For this reason both
    /// the Type and PlcOpenType setters raise this name.
    /// </summary>
    [Browsable(false)]
    public bool IsLimitVisible => Type == ParameterType.Input && IsNumeric;
    /// <summary>
    /// Reads only Type, so only the Type setter announces it.
    /// </summary>
    [Browsable(false)]
    public bool IsTypeInput => Type == ParameterType.Input;
    
    private string _name;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Name)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Name)}_Description")]
    public string Name
    {
        get => _name;
        set
        {
            if (value != _name)
            {
                _name = value;
                OnPropertyChanged();
            }
        }
    }

    private string _hmiText;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(HmiText)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(HmiText)}_Description")]
    public string HmiText
    {
        get => _hmiText;
        set
        {
            if (value != _hmiText)
            {
                _hmiText = value;
                OnPropertyChanged();
            }
        }
    }

    private ParameterType _type;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Type)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Type)}_Description")]
    public ParameterType Type
    {
        get => _type;
        set
        {
            if (value != _type)
            {
                _type = value;
                // IsLimitVisible and IsTypeInput read Type and have no setters of their own.
                // Without these calls, bindings to them would keep showing the old value after
                // Type changes.
                OnPropertyChanged(nameof(IsLimitVisible));
                OnPropertyChanged(nameof(IsTypeInput));
                OnPropertyChanged();
            }
        }
    }

    private PlcOpenSimpleDataTypes _plcOpenType;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(PlcOpenType)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(PlcOpenType)}_Description")]
    public PlcOpenSimpleDataTypes PlcOpenType
    {
        get => _plcOpenType;
        set
        {
            if (value != _plcOpenType)
            {
                _plcOpenType = value;
                // Five derived properties read PlcOpenType. Any new flag computed from it must be
                // raised here, or its bindings go stale.
                OnPropertyChanged(nameof(IsTypeNotBool));
                OnPropertyChanged(nameof(IsTypeBool));
                OnPropertyChanged(nameof(IsNotNumeric));
                OnPropertyChanged(nameof(IsNumeric));
                OnPropertyChanged(nameof(IsLimitVisible));
                OnPropertyChanged();
            }
        }
    }
    
    private SpecialParameterType _specialType;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(SpecialType)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(SpecialType)}_Description")]
    public SpecialParameterType SpecialType
    {
        get => _specialType;
        set
        {
            if (value != _specialType)
            {
                _specialType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// For strings, != compares text by value, so assigning the same text, or null over null,
    /// raises nothing.
    /// </summary>
    private string? _initialValue;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(InitialValue)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(InitialValue)}_Description")]
    public string? InitialValue
    {
        get => _initialValue;
        set
        {
            if (value != _initialValue)
            {
                _initialValue = value;
                OnPropertyChanged();
            }
        }
    }

    private string? _loadedValue;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(LoadedValue)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(LoadedValue)}_Description")]
    public string? LoadedValue
    {
        get => _loadedValue;
        set
        {
            if (value != _loadedValue)
            {
                _loadedValue = value;
                OnPropertyChanged();
            }
        }
    }

    private string? _unit;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Unit)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Unit)}_Description")]
    public string? Unit
    {
        get => _unit;
        set
        {
            if (value != _unit)
            {
                _unit = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// For nullable doubles, null equals null, but NaN never equals NaN. Assigning NaN therefore
    /// raises a notice every time, even when the field already holds NaN.
    /// </summary>
    private double? _limitMin;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(LimitMin)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(LimitMin)}_Description")]
    public double? LimitMin
    {
        get => _limitMin;
        set
        {
            if (value != _limitMin)
            {
                _limitMin = value;
                OnPropertyChanged();
            }
        }
    }

    private double? _limitMax;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(LimitMax)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(LimitMax)}_Description")]
    public double? LimitMax
    {
        get => _limitMax;
        set
        {
            if (value != _limitMax)
            {
                _limitMax = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// DecimalDigits and DecimalPlace are stored and mapped separately, and nothing in this class
    /// ties one to the other.
    /// </summary>
    private int _decimalDigits;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(DecimalDigits)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(DecimalDigits)}_Description")]
    public int DecimalDigits
    {
        get => _decimalDigits;
        set
        {
            if (value != _decimalDigits)
            {
                _decimalDigits = value;
                OnPropertyChanged();
            }
        }
    }

    private int _decimalPlace;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(DecimalPlace)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(DecimalPlace)}_Description")]
    public int DecimalPlace
    {
        get => _decimalPlace;
        set
        {
            if (value != _decimalPlace)
            {
                _decimalPlace = value;
                OnPropertyChanged();
            }
        }
    }

    private string? _section;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Section)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Section)}_Description")]
    public string? Section
    {
        get => _section;
        set
        {
            if (value != _section)
            {
                _section = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// When mapped to BridelorCreatorParameter this becomes DisableInputInAutomatic.
    /// </summary>
    private bool _disable;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Disable)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Disable)}_Description")]
    public bool Disable
    {
        get =>_disable;
        set
        {
            if (value != _disable)
            {
                _disable = value;
                OnPropertyChanged();
            }
        }
    }

    private bool _hideInHmi;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(HideInHmi)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(HideInHmi)}_Description")]
    public bool HideInHmi
    {
        get =>_hideInHmi;
        set
        {
            if (value != _hideInHmi)
            {
                _hideInHmi = value;
                OnPropertyChanged();
            }
        }
    }

    private ButtonMode _buttonMode;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(ButtonMode)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(ButtonMode)}_Description")]
    public ButtonMode ButtonMode
    {
        get =>_buttonMode;
        set
        {
            if (value != _buttonMode)
            {
                _buttonMode = value;
                OnPropertyChanged();
            }
        }
    }
    
    [Browsable(false)]
    private string? _variableNameFullyQualified;
    
    /// <summary>
    /// Unlike VariableName, this one can be changed after construction and raises a notice.
    /// ParameterTableEntryMapper copies it in both directions.
    /// </summary>
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(VariableNameFullyQualified)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(VariableNameFullyQualified)}_Description")]
    public string? VariableNameFullyQualified
    {
        get => _variableNameFullyQualified;
        set
        {
            if (value != _variableNameFullyQualified)
            {
                _variableNameFullyQualified = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    private string? _dotNetDataTypeString;
    
    /// <summary>
    /// Kept independently of DotNetDataType: setting one does not update the other.
    /// </summary>
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(DotNetDataTypeString)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(DotNetDataTypeString)}_Description")]
    public string? DotNetDataTypeString
    {
        get => _dotNetDataTypeString;
        set
        {
            if (value != _dotNetDataTypeString)
            {
                _dotNetDataTypeString = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    private Type? _dotNetDataType;
    
    /// <summary>
    /// Neither this nor DotNetDataTypeString is copied by ParameterTableEntryMapper, so entries
    /// built from a ParameterDto start with both null.
    /// </summary>
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(DotNetDataType)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(DotNetDataType)}_Description")]
    public Type? DotNetDataType
    {
        get => _dotNetDataType;
        set
        {
            if (value != _dotNetDataType)
            {
                _dotNetDataType = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// ParameterTableEntryMapper carries Description in both directions. The creator mapping in
    /// ParameterMappings does not set it.
    /// </summary>
    private string _description;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Description)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Description)}_Description")]
    public string Description
    {
        get => _description;
        set
        {
            if (value != _description)
            {
                _description = value;
                OnPropertyChanged();
            }
        }
    }

    [Browsable(false)]
    private bool _isDriverParameterConnected;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(IsDriverParameterConnected)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(IsDriverParameterConnected)}_Description")]
    public bool IsDriverParameterConnected
    {
        get => _isDriverParameterConnected;
        set
        {
            if (value != _isDriverParameterConnected)
            {
                _isDriverParameterConnected = value;
                OnPropertyChanged();
            }
        }
    }

    private int _number;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Number)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Number)}_Description")]
    public int Number
    {
        get => _number;
        set
        {
            if (value != _number)
            {
                _number = value;
                OnPropertyChanged();
            }
        }
    }
    
    /// <summary>
    /// No range check is done here, so zero or negative lengths are stored and passed on as given.
    /// </summary>
    private int _plcStringLength;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(PlcStringLength)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(PlcStringLength)}_Description")]
    public int PlcStringLength
    {
        get => _plcStringLength;
        set
        {
            if (value != _plcStringLength)
            {
                _plcStringLength = value;
                OnPropertyChanged();
            }
        }
    }

    /// <summary>
    /// Copied both ways by ParameterTableEntryMapper. ParameterMappings.MapToDto leaves it unset.
    /// </summary>
    private GroupInfoId _group;
    [Display(ResourceType = typeof(ParametersResource), Name = $"{nameof(ParameterTableEntry)}_{nameof(Group)}_DisplayName", Description = $"{nameof(ParameterTableEntry)}_{nameof(Group)}_Description")]
    public GroupInfoId Group
    {
        get => _group;
        set
        {
            if (value != _group)
            {
                _group = value;
                OnPropertyChanged();
            }
        }
    }


    /// <summary>
    /// Has no Display attribute and no counterpart in ParameterDto, so its value exists only on
    /// this entry.
    /// </summary>
    private bool _hasError;
    
    public bool HasError
    {
        get => _hasError;
        set
        {
            if (value != _hasError)
            {
                _hasError = value;
                OnPropertyChanged();
            }
        }
    }
    
    public event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// Called without an argument, CallerMemberName fills in the calling setter's name. The derived
    /// flags pass nameof explicitly because they have no setter to call from. With no subscribers,
    /// the null-conditional call does nothing.
    /// </summary>
    protected void OnPropertyChanged([CallerMemberName] string? name = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
