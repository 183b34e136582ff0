/*
 * Holds the editable properties of one driver connection point as a property set, each property
 * backed by a private field. Every setter first compares the new value with the stored one and
 * returns early when they match. Only a real change stores the value and calls the base's
 * OnPropertyChanged with the matching PropertyNames entry, so bound views are not notified about
 * assignments that change nothing. String properties use ordinal comparison and the other
 * properties use ==. The class declares no constructor, so every field starts at its default:
 * strings null, numbers 0 and flags false.
 */
using GarreZa.Pages.Properties.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Driver.DriverEditor.Model;

/// <summary>
/// Adds only change-tracked properties to PropertySetDefinition and defines no methods of its own.
/// </summary>
internal class DriverConnectionPointPropertiesParameter:
	PropertySetDefinition
{
	#region Constructors

	#endregion

	#region Fields, Constants

	private Bridelor.Project.Model.Types.ButtonMode _buttonMode;
	private int _decimalDigits;
	private string _hmiDisplayText;
	private double _limitMax;
	private double _limitMin;
	private bool _parameter;
	private ParameterType _parameterType;
	private string _relatedParameter;
	private string _section;
	/// <summary>
	/// FunctionConnectionType resolves through the using static import of FunctionConnectionTypes,
	/// so it needs no qualifier here.
	/// </summary>
	private FunctionConnectionType _type;
	private string _description;
	private GroupInfoId _group;
	private string _initialValue;
	private bool _disable;
	private bool _hide;
	private string _unit;

	#endregion

	#region Properties

	public Bridelor.Project.Model.Types.ButtonMode ButtonMode
	{
		get => _buttonMode;
		set
		{
			if(_buttonMode == value)
			{
				return;
			}

			_buttonMode = value;
			OnPropertyChanged( PropertyNames.ButtonMode );
		}
	}

	public int DecimalDigits
	{
		get => _decimalDigits;
		set
		{
			if(_decimalDigits == value)
			{
				return;
			}

			_decimalDigits = value;
			OnPropertyChanged( PropertyNames.DecimalDigits );
		}
	}

	public string HmiDisplayText
	{
		get => _hmiDisplayText;
		set
		{
			// Ordinal comparison is case-sensitive, so changing "Text" to "text" raises a
			// notification. Null and "" also count as different values.
			if(string.Equals( _hmiDisplayText, value, StringComparison.Ordinal ))
			{
				return;
			}

			_hmiDisplayText = value;
			OnPropertyChanged( PropertyNames.HmiDisplayText );
		}
	}

	public double LimitMax
	{
		get => _limitMax;
		set
		{
			// With plain double equality, NaN never equals itself, so assigning NaN again always
			// raises a notification. Also, 0.0 and -0.0 compare equal, so switching between them
			// raises none.
			if(_limitMax == value)
			{
				return;
			}

			_limitMax = value;
			OnPropertyChanged( PropertyNames.LimitMax );
		}
	}

	/// <summary>
	/// The setter does not relate LimitMin to LimitMax, so each limit is stored on its own without
	/// any cross-check.
	/// </summary>
	public double LimitMin
	{
		get => _limitMin;
		set
		{
			if(_limitMin == value)
			{
				return;
			}

			_limitMin = value;
			OnPropertyChanged( PropertyNames.LimitMin );
		}
	}

	public bool Parameter
	{
		get => _parameter;
		set
		{
			if(_parameter == value)
			{
				return;
			}

			_parameter = value;
			OnPropertyChanged( PropertyNames.Parameter );
		}
	}

	public ParameterType ParameterType
	{
		get => _parameterType;
		set
		{
			if(_parameterType == value)
			{
				return;
			}

			_parameterType = value;
			OnPropertyChanged( PropertyNames.ParameterType );
		}
	}

	public string RelatedParameter
	{
		get => _relatedParameter;
		set
		{
			if(string.Equals( _relatedParameter, value, StringComparison.Ordinal ))
			{
				return;
			}

			_relatedParameter = value;
			OnPropertyChanged( PropertyNames.RelatedParameter );
		}
	}

	public string Section
	{
		get => _section;
		set
		{
			if(string.Equals( _section, value, StringComparison.Ordinal ))
			{
				return;
			}

			_section = value;
			OnPropertyChanged( PropertyNames.Section );
		}
	}

	public FunctionConnectionType Type
	{
		get => _type;
		set
		{
			if(_type == value)
			{
				return;
			}

			_type = value;
			OnPropertyChanged( PropertyNames.Type );
		}
	}

	public string Description
	{
		get => _description;
		set
		{
			if(string.Equals( _description, value, StringComparison.Ordinal ))
			{
				return;
			}

			_description = value;
			OnPropertyChanged( PropertyNames.Description );
		}
	}

	/// <summary>
	/// Whether an equal but separate GroupInfoId suppresses the notification depends on the == that
	/// GroupInfoId provides.
	/// </summary>
	public GroupInfoId Group
	{
		get => _group;
		set
		{
			if(_group == value)
			{
				return;
			}

			_group = value;
			OnPropertyChanged( PropertyNames.Group );
		}
	}

	public string InitialValue
	{
		get => _initialValue;
		set
		{
			if(string.Equals( _initialValue, value, StringComparison.Ordinal ))
			{
				return;
			}

			_initialValue = value;
			OnPropertyChanged( PropertyNames.InitialValue );
		}
	}

	public bool Disable
	{
		get => _disable;
		set
		{
			if(_disable == value)
			{
				return;
			}

			_disable = value;
			OnPropertyChanged( PropertyNames.Disable );
		}
	}

	/// <summary>
	/// Hide and Disable are separate flags, and setting one does not touch the other.
	/// </summary>
	public bool Hide
	{
		get => _hide;
		set
		{
			if(_hide == value)
			{
				return;
			}

			_hide = value;
			OnPropertyChanged( PropertyNames.Hide );
		}
	}

	public string Unit
	{
		get => _unit;
		set
		{
			if(string.Equals( _unit, value, StringComparison.Ordinal ))
			{
				return;
			}

			_unit = value;
			OnPropertyChanged( PropertyNames.Unit );
		}
	}

	#endregion

	#region Methods

	#endregion
}
