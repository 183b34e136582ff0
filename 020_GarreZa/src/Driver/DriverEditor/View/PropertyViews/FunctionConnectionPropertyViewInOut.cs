/*
 * Edits an input-and-output function connection point: the input settings of the plain input view
 * plus input and output variable names and an output description. InitializeAsync sets the Zone
 * group type, runs the base setup and reads seven values by well-known keys. GetData writes the
 * same seven keys back onto the definition from GetCurrentData and adds ZoneName from Name.
 * Display orders 401 to 405 place the input values in the input group, and 406 and 407 place the
 * output values in the output group.
 */
namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Property.Model;
using static Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys;

internal class FunctionConnectionPropertyViewInOut : FunctionConnectionPropertyViewBase
{
	/// <summary>
	/// The backing fields are assigned only through their property setters, including during
	/// InitializeAsync, so every load raises notifications for the values that differ.
	/// </summary>
	private string variableNameIn;
	private string inputDescription;
	private int inputDelay;
	private bool ghostMode;
	private int ghostModeDelay;
	private string variableNameOut;
	private string descriptionOutput;

	public FunctionConnectionPropertyViewInOut(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		var fP = data.Data;

		// As in the input view, Zone grouping is set before InitializeCommon runs.
		this.GroupType = GroupInfoType.Zone;
		this.InitializeCommon(data);

		this.VariableNameIn = fP.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn);
		this.InputDescription = fP.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.InputDescription);
		this.InputDelay = fP.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.InputDelay);
		this.GhostMode = fP.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.GhostMode);
		this.GhostModeDelay = fP.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.GhostModeDelay);
		this.VariableNameOut = fP.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut);
		// OutputDescription here is the statically imported key, the same one GetData names in
		// full, so reading and writing use one key.
		this.DescriptionOutput = fP.Get<string>(OutputDescription);
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		// Starts from the base's current definition. Each of the seven values is written whatever
		// its content, including null strings, and ZoneName is then filled from Name.
		var definition = this.GetCurrentData();
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn, this.VariableNameIn);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, this.InputDescription);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, this.InputDelay);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.GhostMode, this.GhostMode);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.GhostModeDelay, this.GhostModeDelay);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut, this.VariableNameOut);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription, this.DescriptionOutput);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, this.Name);
		return definition;
	}

	/// <inheritdoc/>
	public override async Task RefreshContent()
	{
		await this.RefreshCommon();
	}

	#region Properties

	[Display(
		Order = 401,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.VariableNameIn),
		Description = nameof(FunctionConnectionPropertyResource.VariableNameInDescription))]
	public string VariableNameIn
	{
		get => this.variableNameIn;
		set
		{
			// Ordinal, null-aware comparison: a case-only rename of the input variable still
			// raises a notification.
			if (string.Equals(this.variableNameIn, value, StringComparison.Ordinal))
			{
				return;
			}

			this.variableNameIn = value;
			this.OnPropertyChanged(nameof(this.VariableNameIn));
		}
	}

	[Display(
		Order = 402,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.DescriptionInput),
		Description = nameof(FunctionConnectionPropertyResource.DescriptionInputDescription))]
	public string InputDescription
	{
		get => this.inputDescription;
		set
		{
			if (string.Equals(this.inputDescription, value, StringComparison.Ordinal))
			{
				return;
			}

			this.inputDescription = value;
			this.OnPropertyChanged(nameof(this.InputDescription));
		}
	}

	[Display(
		Order = 403,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.Delay),
		Description = nameof(FunctionConnectionPropertyResource.DelayDescription))]
	public int InputDelay
	{
		get => this.inputDelay;
		set
		{
			// Plain int equality with no range applied, so any value reaches GetData unchanged.
			if (this.inputDelay == value)
			{
				return;
			}

			this.inputDelay = value;
			this.OnPropertyChanged(nameof(this.InputDelay));
		}
	}

	[Display(
		Order = 404,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.GhostMode),
		Description = nameof(FunctionConnectionPropertyResource.GhostModeDescription))]
	public bool GhostMode
	{
		get => this.ghostMode;
		set
		{
			// The flag and its delay are independent; GhostModeDelay is stored even while
			// GhostMode is off.
			if (this.ghostMode == value)
			{
				return;
			}

			this.ghostMode = value;
			this.OnPropertyChanged(nameof(this.GhostMode));
		}
	}

	[Display(
		Order = 405,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.GhostModeDelay),
		Description = nameof(FunctionConnectionPropertyResource.GhostModeDelayDescription))]
	public int GhostModeDelay
	{
		get => this.ghostModeDelay;
		set
		{
			if (this.ghostModeDelay == value)
			{
				return;
			}

			this.ghostModeDelay = value;
			this.OnPropertyChanged(nameof(this.GhostModeDelay));
		}
	}

	/// <summary>
	/// The first of two properties placed in the output group; the Order values continue the input
	/// sequence, so the output rows come after the input rows.
	/// </summary>
	[Display(
		Order = 406,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupOutput),
		Name = nameof(FunctionConnectionPropertyResource.VariableNameOut),
		Description = nameof(FunctionConnectionPropertyResource.VariableNameOutDescription))]
	public string VariableNameOut
	{
		get => this.variableNameOut;
		set
		{
			// Same ordinal comparison as the input variable name.
			if (string.Equals(this.variableNameOut, value, StringComparison.Ordinal))
			{
				return;
			}

			this.variableNameOut = value;
			this.OnPropertyChanged(nameof(this.VariableNameOut));
		}
	}

	[Display(
		Order = 407,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupOutput),
		Name = nameof(FunctionConnectionPropertyResource.DescriptionOutput),
		Description = nameof(FunctionConnectionPropertyResource.DescriptionOutputDescription))]
	public string DescriptionOutput
	{
		get => this.descriptionOutput;
		set
		{
			// A change raises only its own notification; no other property depends on the output
			// description.
			if (string.Equals(this.descriptionOutput, value, StringComparison.Ordinal))
			{
				return;
			}

			this.descriptionOutput = value;
			this.OnPropertyChanged(nameof(this.DescriptionOutput));
		}
	}
	#endregion
}
