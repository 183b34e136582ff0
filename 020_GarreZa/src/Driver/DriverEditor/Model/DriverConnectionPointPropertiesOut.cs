/*
 * Keeps the settings of an output-only driver connection point as a PropertySetDefinition: analog,
 * hardware output, HMI, output group and mode, and zone settings. Each setter ignores a value
 * equal to the stored one. Otherwise it stores the value and then calls OnPropertyChanged with the
 * matching PropertyNames entry, so editors bound to the set refresh only on real changes. Strings
 * compare ordinally and the other types with ==.
 */
using GarreZa.Pages.Properties.Model;
using Bridelor.Project.Model.Ids;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesOut : PropertySetDefinition
{
	/// <summary>
	/// The backing fields have no initialisers: strings start as null, the bool as false and the
	/// enums at their zero value. Unlike the input and in-out sets, there is no analog function
	/// field here.
	/// </summary>
	private string analogParameter;
	private string analogValue;
	private string hardwareOutput;
	private bool hmiButton;
	private string hmiButtonText;
	private string hmiDisplayText;
	private string outputDescription;
	private string outputGroupName;
    private DriverConnectionOutputMode outputMode;
	private string relatedParameter;
	private string zoneGroupName;
	private string zoneName;
	private FunctionConnectionZoneType zoneType;
	private string description;
	private GroupInfoId group;

	public string AnalogParameter
	{
		get {
			return analogParameter;
		}
		set {
			// Ordinal comparison makes the check exact. "Out1" to "OUT1" is a change, null to null
			// is not, and null to an empty string is.
			if (string.Equals(analogParameter, value, System.StringComparison.Ordinal)) {
				return;
			}
			// The new value is stored before the notification so that handlers see it. All setters
			// here follow this order.
			analogParameter = value;
			OnPropertyChanged(PropertyNames.AnalogParameter);
		}
	}

	public string AnalogValue
	{
		get {
			return analogValue;
		}
		set {
			if (string.Equals(analogValue, value, System.StringComparison.Ordinal)) {
				return;
			}
			analogValue = value;
			OnPropertyChanged(PropertyNames.AnalogValue);
		}
	}

	public string HardwareOutput
	{
		get {
			return hardwareOutput;
		}
		set {
			if (string.Equals(hardwareOutput, value, System.StringComparison.Ordinal)) {
				return;
			}
			hardwareOutput = value;
			OnPropertyChanged(PropertyNames.HardwareOutput);
		}
	}

	public bool HmiButton
	{
		get {
			return hmiButton;
		}
		set {
			// Toggling HmiButton leaves HmiButtonText untouched; each raises its own property
			// name.
			if (hmiButton == value) {
				return;
			}
			hmiButton = value;
			OnPropertyChanged(PropertyNames.HmiButton);
		}
	}

	public string HmiButtonText
	{
		get {
			return hmiButtonText;
		}
		set {
			if (string.Equals(hmiButtonText, value, System.StringComparison.Ordinal)) {
				return;
			}
			hmiButtonText = value;
			OnPropertyChanged(PropertyNames.HmiButtonText);
		}
	}

	public string HmiDisplayText
	{
		get {
			return hmiDisplayText;
		}
		set {
			if (string.Equals(hmiDisplayText, value, System.StringComparison.Ordinal)) {
				return;
			}
			hmiDisplayText = value;
			OnPropertyChanged(PropertyNames.HmiDisplayText);
		}
	}

	public string OutputDescription
	{
		get {
			return outputDescription;
		}
		set {
			if (string.Equals(outputDescription, value, System.StringComparison.Ordinal)) {
				return;
			}
			outputDescription = value;
			OnPropertyChanged(PropertyNames.OutputDescription);
		}
	}

	public string OutputGroupName
	{
		get {
			return outputGroupName;
		}
		set {
			if (string.Equals(outputGroupName, value, System.StringComparison.Ordinal)) {
				return;
			}
			outputGroupName = value;
			OnPropertyChanged(PropertyNames.OutputGroupName);
		}
	}

	public DriverConnectionOutputMode OutputMode
	{
		get {
			return outputMode;
		}
		set {
			// The enum is compared with ==, so assigning the current mode returns early without an
			// event.
			if (outputMode == value) {
				return;
			}
			outputMode = value;
			OnPropertyChanged(PropertyNames.OutputMode);
		}
	}

	public string RelatedParameter
	{
		get {
			return relatedParameter;
		}
		set {
			if (string.Equals(relatedParameter, value, System.StringComparison.Ordinal)) {
				return;
			}
			relatedParameter = value;
			OnPropertyChanged(PropertyNames.RelatedParameter);
		}
	}

	public string ZoneGroupName
	{
		get {
			return zoneGroupName;
		}
		set {
			if (string.Equals(zoneGroupName, value, System.StringComparison.Ordinal)) {
				return;
			}
			zoneGroupName = value;
			OnPropertyChanged(PropertyNames.ZoneGroupName);
		}
	}

	public string ZoneName
	{
		get {
			return zoneName;
		}
		set {
			if (string.Equals(zoneName, value, System.StringComparison.Ordinal)) {
				return;
			}
			zoneName = value;
			OnPropertyChanged(PropertyNames.ZoneName);
		}
	}

	public FunctionConnectionZoneType ZoneType
	{
		get {
			return zoneType;
		}
		set {
			// ZoneType, ZoneName and ZoneGroupName are set independently; nothing here keeps them
			// consistent with each other.
			if (zoneType == value) {
				return;
			}
			zoneType = value;
			OnPropertyChanged(PropertyNames.ZoneType);
		}
	}

	public string Description
	{
		get {
			return description;
		}
		set {
			if (string.Equals(description, value, System.StringComparison.Ordinal)) {
				return;
			}
			description = value;
			OnPropertyChanged(PropertyNames.Description);
		}
	}

	public GroupInfoId Group
	{
		get {
			return group;
		}
		set {
			// Whether an equal GroupInfoId is skipped depends on how that type defines ==.
			if (group == value) {
				return;
			}
			group = value;
			OnPropertyChanged(PropertyNames.Group);
		}
	}
}
