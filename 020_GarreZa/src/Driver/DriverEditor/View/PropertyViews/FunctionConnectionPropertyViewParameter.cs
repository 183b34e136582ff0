/*
 * Binds one parameter-kind function connection point to the property grid. InitializeAsync copies
 * the point's data type, derived type name, parameter type and parameter settings (initial value,
 * unit, disable, hide, limits) from the DTO into the view's properties, the grid edits those
 * properties, and GetData writes them back onto the DTO from GetCurrentData. Every setter skips
 * equal values and otherwise raises a change notification. The PlcType setter also announces
 * IsDataTypeNameDerivedVisible and IsLimitVisible, which the derived-name and limit rows bind to
 * for their visibility. InitializeAsync has to run before GetData or either visibility property is
 * read, since all three dereference PlcType, which starts out null.
 */
#pragma warning disable MTAASPECT03, MTAASPECT04, MTA1010, LAMA1001

using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

/// <summary>
/// Represents the view for editing a function point.
/// </summary>
internal class FunctionConnectionPropertyViewParameter : FunctionConnectionPropertyViewBase
{
    #region Fields

    /// <summary>
    /// Selection of the parameter type; GetData stores its selected value under the ParameterType
    /// key.
    /// </summary>
    private ItemSelection<ParameterType> _selectedParameterType;
    /// <summary>
    /// Selection of the data type; its selected value decides whether the derived type name and the
    /// limit rows are shown.
    /// </summary>
    private ItemSelection<FunctionConnectionDataTypes> _plcType;

    private string _dataTypeNameDerived;
    private string _initialValue;
    private double _limitMax;
    private double _limitMin;
    private string _unit;
    private bool _disable;
    private bool _hide;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FunctionConnectionPropertyViewParameter"/> class.
    /// </summary>
    /// <param name="propertyIdSet">The property identifier set.</param>
    public FunctionConnectionPropertyViewParameter(PropertyIdSet propertyIdSet)
        : base(propertyIdSet)
    {
    }

    #endregion Constructors

    #region Methods
    /// <summary>
    /// Reads the point from data.Data; the group is fixed to Parameter and the shared settings go
    /// through InitializeCommon before the parameter-specific values below are loaded.
    /// </summary>
    internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
    {
        var item = data.Data;
        GroupType = GroupInfoType.Parameter;
        InitializeCommon(data);

        // Data Type
        var selectedDataType = item.DataType;
        // The selectable data types come from GetParameterDataTypeItems. Assigning the selection
        // object raises the visibility notifications first, and SetSelected then marks the entry
        // equal to the stored data type.
        PlcType = new ItemSelection<FunctionConnectionDataTypes>
        {
            Items = SelectionTypes.GetParameterDataTypeItems()
        };
        PlcType.SetSelected(sel => Equals(sel, selectedDataType));

        DataTypeNameDerived = item.DataTypeNameDerived;

        // Properties
        var selectedParameterType = item.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);
        // The parameter type stored under the ParameterType key is read first so that it can be
        // marked in the new selection.
        SelectedParameterType = new ItemSelection<ParameterType>
        {
            Items = SelectionTypes.GetItems(new ParameterType[1])
        };
        SelectedParameterType.SetSelected(sel => Equals(sel, selectedParameterType));

        // Each remaining setting is read by its well-known key with the same type GetData writes
        // it back with, so a key read here as string, bool or double must keep that type there.
        InitialValue = item.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.InitialValue);
        Unit = item.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit);
        Disable = item.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable);
        Hide = item.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide);
        LimitMin = item.Get<double>(WellKnownFunctionConnectionPointPropertyKeys.LimitMin);
        LimitMax = item.Get<double>(WellKnownFunctionConnectionPointPropertyKeys.LimitMax);
    }

    /// <summary>
    /// Starts from GetCurrentData, overwrites the data type, the derived type name and the
    /// parameter keys with the values currently shown in the grid, then returns that same DTO.
    /// </summary>
    internal override FunctionConnectionPointDefinitionDto GetData()
    {
        var item = GetCurrentData();
        item.DataType = PlcType.SelectedItem.Value;
        item.DataTypeNameDerived = DataTypeNameDerived;

        item.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterType, SelectedParameterType.SelectedItem.Value);
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.InitialValue, InitialValue);
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit, Unit);
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable, Disable);
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide, Hide);
        // The limits are written even when IsLimitVisible is false, so for a BOOL, DT or STRING
        // point the DTO keeps whatever limits were last loaded or typed.
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.LimitMin, LimitMin);
        item.Set(WellKnownFunctionConnectionPointPropertyKeys.LimitMax, LimitMax);

        return item;
    }

    /// <summary>
    /// Only the shared content is refreshed; none of the parameter-specific properties are reloaded
    /// here.
    /// </summary>
    public override async Task RefreshContent()
    {
        await base.RefreshCommon();
    }

    /// <summary>
    /// Gets a value indicating whether the value of Data Type Name Derived shall be visible.
    /// </summary>
    [Browsable(false)]
    public bool IsDataTypeNameDerivedVisible => PlcType.SelectedItem.Value switch
    {
        FunctionConnectionDataTypes.@enum => true,
        _ => false
    };

    /// <summary>
    /// Gets a value indicating whether the value of Limit shall be visible.
    /// </summary>
    [Browsable(false)]
    public bool IsLimitVisible => PlcType.SelectedItem.Value switch
    {
        FunctionConnectionDataTypes.BOOL => false,
        FunctionConnectionDataTypes.DT => false,
        FunctionConnectionDataTypes.STRING => false,
        _ => true
    };

    #endregion Methods

    #region Parameter

    /// <summary>
    /// Gets or sets the selection of the parameter type.
    /// </summary>
    [Display(
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "ParameterType",
        Description = "ParameterTypeDescription")]
    [CustomEditor(typeof(SelectionControl))]
    public ItemSelection<ParameterType> SelectedParameterType
    {
        get => _selectedParameterType;
        set
        {
            // Equality goes through object.Equals, so assigning the same selection object again,
            // or null while the field is null, raises no notification.
            if (object.Equals(_selectedParameterType, value))
            {
                return;
            }

            _selectedParameterType = value;
            OnPropertyChanged(nameof(SelectedParameterType));
        }
    }

    /// <summary>
    /// Gets or sets the plc type.
    /// </summary>
    [Display(
        Order = 701,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupCommon",
        Name = "PlcType",
        Description = "PlcTypeDescription")]
    [CustomEditor(typeof(SelectionControl))]
    public ItemSelection<FunctionConnectionDataTypes> PlcType
    {
        get => _plcType;
        set
        {
            if (object.Equals(_plcType, value))
            {
                return;
            }

            // The two visibility properties are derived from PlcType, so they are announced along
            // with it. For example, switching to BOOL makes IsLimitVisible false and hides
            // LimitMin and LimitMax, while @enum shows the limits and also makes
            // IsDataTypeNameDerivedVisible true.
            _plcType = value;
            OnPropertyChanged(nameof(IsDataTypeNameDerivedVisible));
            OnPropertyChanged(nameof(IsLimitVisible));
            OnPropertyChanged(nameof(PlcType));
        }
    }

    [Display(
        Order = 702,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupCommon",
        Name = "DataTypeNameDerived",
        Description = "DataTypeNameDerivedDescription")]
    [ComponentVisibleBinding(nameof(IsDataTypeNameDerivedVisible))]
    public string DataTypeNameDerived
    {
        get => _dataTypeNameDerived;
        set
        {
            // The ordinal comparison is case-sensitive, so changing "kg" to "Kg" raises a
            // notification, while two nulls count as equal.
            if (string.Equals(_dataTypeNameDerived, value, StringComparison.Ordinal))
            {
                return;
            }

            _dataTypeNameDerived = value;
            OnPropertyChanged(nameof(DataTypeNameDerived));
        }
    }

    /// <summary>
    /// Gets or sets the initial value.
    /// </summary>
    [Display(
        Order = 901,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "InitialValue",
        Description = "InitialValueDescription")]
    public string InitialValue
    {
        get => _initialValue;
        set
        {
            if (string.Equals(_initialValue, value, StringComparison.Ordinal))
            {
                return;
            }

            _initialValue = value;
            OnPropertyChanged(nameof(InitialValue));
        }
    }

    /// <summary>
    /// Gets or sets the limit minimum.
    /// </summary>
    [Display(
        Order = 902,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "LimitMin",
        Description = "LimitMinDescription")]
    [ComponentVisibleBinding(nameof(IsLimitVisible))]
    public double LimitMin
    {
        get => _limitMin;
        set
        {
            // This is plain double equality: NaN never equals itself, so assigning NaN again still
            // raises a notification, and 0.0 and -0.0 count as the same value.
            if (_limitMin == value)
            {
                return;
            }

            _limitMin = value;
            OnPropertyChanged(nameof(LimitMin));
        }
    }

    /// <summary>
    /// Gets or sets the limit maximum.
    /// </summary>
    [Display(
        Order = 903,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "LimitMax",
        Description = "LimitMaxDescription")]
    [ComponentVisibleBinding(nameof(IsLimitVisible))]
    public double LimitMax
    {
        get => _limitMax;
        set
        {
            if (_limitMax == value)
            {
                return;
            }

            _limitMax = value;
            OnPropertyChanged(nameof(LimitMax));
        }
    }

    /// <summary>
    /// Gets or sets the unit.
    /// </summary>
    [Display(
        Order = 904,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "Unit",
        Description = "UnitDescription")]
    public string Unit
    {
        get => _unit;
        set
        {
            if (string.Equals(_unit, value, StringComparison.Ordinal))
            {
                return;
            }

            _unit = value;
            OnPropertyChanged(nameof(Unit));
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the function parameter is disabled.
    /// </summary>
    [Display(
        Order = 905,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "Disable",
        Description = "DisableDescription")]
    public bool Disable
    {
        get => _disable;
        set
        {
            if (_disable == value)
            {
                return;
            }

            _disable = value;
            OnPropertyChanged(nameof(Disable));
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the function parameter is hidden.
    /// </summary>
    [Display(
        Order = 906,
        ResourceType = typeof(FunctionConnectionPropertyResource),
        GroupName = "GroupParameter",
        Name = "Hide",
        Description = "HideDescription")]
    public bool Hide
    {
        get => _hide;
        set
        {
            if (_hide == value)
            {
                return;
            }

            _hide = value;
            OnPropertyChanged(nameof(Hide));
        }
    }

    #endregion
}
#pragma warning restore MTAASPECT03, MTAASPECT04, MTA1010, LAMA1001
