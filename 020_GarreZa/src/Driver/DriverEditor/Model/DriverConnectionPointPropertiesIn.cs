/*
 * Keeps the settings of an input-side driver connection point as a PropertySetDefinition, so that
 * property editors can bind to them and see each change. Each property wraps one private field.
 * The getter returns the field. The setter does nothing when the new value equals the stored one;
 * otherwise it stores the value and then calls OnPropertyChanged with the matching PropertyNames
 * entry. String properties compare with ordinal equality and the other types with ==. Validate
 * returns an empty string for every column.
 */
using GarreZa.Pages.Properties.Model;
using Bridelor.Project.Model.Ids;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesIn : PropertySetDefinition
{
	/// <summary>
	/// There is one backing field per public property and none has an initialiser. Until a setter
	/// runs, strings are null, ints are 0, booleans are false and enums hold their zero value.
	/// </summary>
	private string analogParameter;
	private DriverConnectionAnalogFunction analogFunction;
	private string analogValue;
	private bool cloneToInverted;
	private string hardwareInput;
	private string hmiDisplayText;
	private int inputDelay;
	private string inputDescription;
	private bool inputInverted;
	private DriverConnectionInputMode inputMode;
	private bool pairCheck;
	private int pairCheckGroup;
	private string relatedParameter;
	private string zoneGroupName;
	private string zoneName;
	private string description;
	private GroupInfoId group;
	private FunctionConnectionZoneType zoneType;
	private DriverConnectionInputInterface inputInterface;


	public string AnalogParameter
	{
		get {
			return analogParameter;
		}
		set {
			// Ordinal comparison is exact and case-sensitive. Changing "Zone1" to "zone1" counts
			// as a change and raises the event, and so does replacing null with an empty string.
			// Two nulls compare equal, so the setter returns early.
			if (string.Equals(analogParameter, value, System.StringComparison.Ordinal)) {
				return;
			}
			// The field is written before OnPropertyChanged, so any handler that reads
			// AnalogParameter during the notification already sees the new value. Every setter
			// below keeps this order.
			analogParameter = value;
			OnPropertyChanged(PropertyNames.AnalogParameter);
		}
	}

	public DriverConnectionAnalogFunction AnalogFunction
	{
		get {
			return analogFunction;
		}
		set {
			if (analogFunction == value) {
				return;
			}
			analogFunction = value;
			OnPropertyChanged(PropertyNames.AnalogFunction);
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

	public bool CloneToInverted
	{
		get {
			return cloneToInverted;
		}
		set {
			if (cloneToInverted == value) {
				return;
			}
			cloneToInverted = value;
			OnPropertyChanged(PropertyNames.CloneToInverted);
		}
	}

	public string HardwareInput
	{
		get {
			return hardwareInput;
		}
		set {
			if (string.Equals(hardwareInput, value, System.StringComparison.Ordinal)) {
				return;
			}
			hardwareInput = value;
			OnPropertyChanged(PropertyNames.HardwareInput);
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

	public int InputDelay
	{
		get {
			return inputDelay;
		}
		set {
			// Any int is accepted, negatives included. No range is checked here; the setter only
			// tests whether the value differs.
			if (inputDelay == value) {
				return;
			}
			inputDelay = value;
			OnPropertyChanged(PropertyNames.InputDelay);
		}
	}

	public string InputDescription
	{
		get {
			return inputDescription;
		}
		set {
			if (string.Equals(inputDescription, value, System.StringComparison.Ordinal)) {
				return;
			}
			inputDescription = value;
			OnPropertyChanged(PropertyNames.InputDescription);
		}
	}

	public bool InputInverted
	{
		get {
			return inputInverted;
		}
		set {
			if (inputInverted == value) {
				return;
			}
			inputInverted = value;
			OnPropertyChanged(PropertyNames.InputInverted);
		}
	}

	public DriverConnectionInputMode InputMode
	{
		get {
			return inputMode;
		}
		set {
			if (inputMode == value) {
				return;
			}
			inputMode = value;
			OnPropertyChanged(PropertyNames.InputMode);
		}
	}

	public bool PairCheck
	{
		get {
			return pairCheck;
		}
		set {
			if (pairCheck == value) {
				return;
			}
			pairCheck = value;
			OnPropertyChanged(PropertyNames.PairCheck);
		}
	}

	public int PairCheckGroup
	{
		get {
			return pairCheckGroup;
		}
		set {
			if (pairCheckGroup == value) {
				return;
			}
			pairCheckGroup = value;
			OnPropertyChanged(PropertyNames.PairCheckGroup);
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
			// GroupInfoId is compared with ==, so whether two ids count as equal depends on how
			// that type defines the operator.
			if (group == value) {
				return;
			}
			group = value;
			OnPropertyChanged(PropertyNames.Group);
		}
	}

	public FunctionConnectionZoneType ZoneType
	{
		get {
			return zoneType;
		}
		set {
			if (zoneType == value) {
				return;
			}
			zoneType = value;
			OnPropertyChanged(PropertyNames.ZoneType);
		}
	}

	/// <summary>
	/// The public name Interface is backed by the field inputInterface and raises
	/// PropertyNames.Interface. Bindings must use the property name, not the field name.
	/// </summary>
	public DriverConnectionInputInterface Interface
	{
		get {
			return inputInterface;
		}
		set {
			if (inputInterface == value) {
				return;
			}
			inputInterface = value;
			OnPropertyChanged(PropertyNames.Interface);
		}
	}

	/// <summary>
	/// Returns string.Empty whatever columnName holds, null included, so this method gives no
	/// validation message for any property of the set.
	/// </summary>
	protected string Validate(string columnName)
	{
		return string.Empty;
	}
}
