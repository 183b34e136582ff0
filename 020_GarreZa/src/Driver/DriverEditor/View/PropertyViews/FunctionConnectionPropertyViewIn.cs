/*
 * Edits the input settings of an input function connection point: description, input delay, ghost
 * mode and ghost mode delay. InitializeAsync sets the view's group type to Zone, runs the base
 * setup, then reads the four values by their well-known keys. GetData copies them back onto the
 * definition from GetCurrentData and also stores the view's Name under ZoneName. All four
 * properties sit in the input group with Display orders 202 to 205, and each setter raises a
 * change notification only when the value differs.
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

internal class FunctionConnectionPropertyViewIn : FunctionConnectionPropertyViewBase
{
	private string inputDescription;
	private int inputDelay;
	private bool ghostMode;
	private int ghostModeDelay;

	public FunctionConnectionPropertyViewIn(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		var fP = data.Data;

		// GroupType is assigned ahead of InitializeCommon, so the base setup already runs with the
		// Zone grouping in place.
		this.GroupType = GroupInfoType.Zone;
		this.InitializeCommon(data);

		this.InputDescription = fP.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.InputDescription);
		this.InputDelay = fP.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.InputDelay);
		this.GhostMode = fP.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.GhostMode);
		this.GhostModeDelay = fP.Get<int>(WellKnownFunctionConnectionPointPropertyKeys.GhostModeDelay);
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		// Keys this view does not set keep whatever GetCurrentData already placed in the
		// definition.
		var definition = this.GetCurrentData();
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, this.InputDescription);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, this.InputDelay);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.GhostMode, this.GhostMode);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.GhostModeDelay, this.GhostModeDelay);
		// The zone name is not a separate field here; whatever the base Name property holds at
		// save time is stored under ZoneName.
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
		Order = 202,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.DescriptionInput),
		Description = nameof(FunctionConnectionPropertyResource.DescriptionInputDescription))]
	public string InputDescription
	{
		get => this.inputDescription;
		set
		{
			// The comparison is ordinal and null-aware: two nulls count as equal, and a case-only
			// change counts as different.
			if (string.Equals(this.inputDescription, value, StringComparison.Ordinal))
			{
				return;
			}

			this.inputDescription = value;
			this.OnPropertyChanged(nameof(this.InputDescription));
		}
	}

	[Display(
		Order = 203,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.Delay),
		Description = nameof(FunctionConnectionPropertyResource.DelayDescription))]
	public int InputDelay
	{
		get => this.inputDelay;
		set
		{
			// Any int is accepted; equality alone decides whether a notification fires.
			if (this.inputDelay == value)
			{
				return;
			}

			this.inputDelay = value;
			this.OnPropertyChanged(nameof(this.InputDelay));
		}
	}

	[Display(
		Order = 204,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.GhostMode),
		Description = nameof(FunctionConnectionPropertyResource.GhostModeDescription))]
	public bool GhostMode
	{
		get => this.ghostMode;
		set
		{
			// Setting the same flag again is a no-op, so loading an unchanged value raises
			// nothing.
			if (this.ghostMode == value)
			{
				return;
			}

			this.ghostMode = value;
			this.OnPropertyChanged(nameof(this.GhostMode));
		}
	}

	[Display(
		Order = 205,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupInput),
		Name = nameof(FunctionConnectionPropertyResource.GhostModeDelay),
		Description = nameof(FunctionConnectionPropertyResource.GhostModeDelayDescription))]
	public int GhostModeDelay
	{
		get => this.ghostModeDelay;
		set
		{
			// The delay is written back under GhostModeDelay whether or not GhostMode is on.
			if (this.ghostModeDelay == value)
			{
				return;
			}

			this.ghostModeDelay = value;
			this.OnPropertyChanged(nameof(this.GhostModeDelay));
		}
	}
	#endregion
}
