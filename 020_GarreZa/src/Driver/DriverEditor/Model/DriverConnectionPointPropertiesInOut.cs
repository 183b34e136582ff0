/*
 * Keeps the settings of a driver connection point that has both an input and an output side. It
 * combines the input settings (delay, inversion, mode, interface, pair check) with the output
 * settings (hardware output, HMI button, output group and mode) and adds keep-alive plus a
 * separate variable name for each direction. It derives from PropertySetDefinition, and every
 * property uses the same guarded setter. An unchanged value returns at once; a new one is stored
 * and then announced through OnPropertyChanged with its PropertyNames entry. Strings compare
 * ordinally and the other types with ==. Unlike the input-only set, this class has no Validate
 * method.
 */
using GarreZa.Pages.Properties.Model;
using Bridelor.Project.Model.Ids;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Driver.DriverEditor.Model;

internal class DriverConnectionPointPropertiesInOut : PropertySetDefinition
{
	/// <summary>
	/// There is one field per public property. With no constructor or initialisers, strings start
	/// as null, ints at 0, booleans as false and enums at their zero value.
	/// </summary>
	private string analogParameter;

	private DriverConnectionAnalogFunction analogFunction;

	private string analogValue;

	private bool cloneToInverted;

	private string hardwareInput;

	private string hardwareOutput;

	private bool hmiButton;

	private string hmiButtonText;

	private string hmiDisplayText;

	private int inputDelay;

	private string inputDescription;

	private bool inputInverted;

	private DriverConnectionInputInterface inputInterface;

	private DriverConnectionInputMode inputMode;

	private bool keepAlive;

	private string outputDescription;

	private string outputGroupName;

	private DriverConnectionOutputMode outputMode;

	private bool pairCheck;

	private int pairCheckGroup;

	private string relatedParameter;

	private string zoneGroupName;

	private string zoneName;

	private FunctionConnectionZoneType zoneType;

	private string variableInName;

	private string variableOutName;

	private string description;

	private GroupInfoId group;

	public string AnalogParameter
	{
		get {
			return analogParameter;
		}
		set {
			// With ordinal equality, a case-only edit such as "AI1" to "ai1" raises the event,
			// while setting null over null does not.
			if (string.Equals(analogParameter, value, System.StringComparison.Ordinal)) {
				return;
			}
			// Storing before notifying lets listeners read the updated value inside their handler.
			// Every setter in this class keeps that order.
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

	public string HardwareOutput
	{
		get {
			return hardwareOutput;
		}
		set {
			// HardwareOutput and HardwareInput are independent fields that raise different
			// property names, so setting one never notifies listeners of the other.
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
			// Setting HmiButton does not clear or change HmiButtonText; the two are stored and
			// announced separately.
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

	public int InputDelay
	{
		get {
			return inputDelay;
		}
		set {
			// No bounds are enforced on the delay. Any int, zero or negative, is stored when it
			// differs from the current one.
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

	/// <summary>
	/// The Interface property reads and writes the inputInterface field and raises
	/// PropertyNames.Interface.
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

	public bool KeepAlive
	{
		get {
			return keepAlive;
		}
		set {
			// Among the property classes that have fields, only this combined set has KeepAlive;
			// the input-only and output-only sets have no such field.
			if (keepAlive == value) {
				return;
			}
			keepAlive = value;
			OnPropertyChanged(PropertyNames.KeepAlive);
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
			// OutputMode is an enum compared with ==, so reassigning the current member does
			// nothing and raises no event.
			if (outputMode == value) {
				return;
			}
			outputMode = value;
			OnPropertyChanged(PropertyNames.OutputMode);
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

	/// <summary>
	/// PairCheckGroup is an int stored as given. The setter does not look at PairCheck, so a group
	/// number can be set while pair checking is off.
	/// </summary>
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

	public string VariableInName
	{
		get {
			return variableInName;
		}
		set {
			// VariableInName and VariableOutName are separate strings with their own
			// notifications, so each direction can be named independently.
			if (string.Equals(variableInName, value, System.StringComparison.Ordinal)) {
				return;
			}
			variableInName = value;
			OnPropertyChanged(PropertyNames.VariableInName);
		}
	}

	public string VariableOutName
	{
		get {
			return variableOutName;
		}
		set {
			if (string.Equals(variableOutName, value, System.StringComparison.Ordinal)) {
				return;
			}
			variableOutName = value;
			OnPropertyChanged(PropertyNames.VariableOutName);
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
			// Equality of GroupInfoId goes through its == operator, so whether the setter returns
			// early depends on how that type defines equality.
			if (group == value) {
				return;
			}
			group = value;
			OnPropertyChanged(PropertyNames.Group);
		}
	}
}
