/*
 * Property panel for a CMZ connection point. It adds two settings, the HMI display text and the
 * auto reset, on top of the name, description and group of the base panel. InitializeAsync must
 * come first: it stores the point and picks CMZ as the group kind, and GetData and RefreshContent
 * both rely on it. GetData builds on the base panel's copy of the point and writes the two
 * settings into it.
 */
namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Property.Model;

/// <summary>
/// Property panel for a CMZ point: the HMI display text and the automatic reset.
/// </summary>
internal class FunctionConnectionPropertyViewCmz : FunctionConnectionPropertyViewBase
{
	/// <summary>
	/// Holds null until InitializeAsync reads the stored text.
	/// </summary>
	private string hmiDisplayText;
	private bool autoReset;

	public FunctionConnectionPropertyViewCmz(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		// Set before any refresh, because RefreshCommon offers only groups of this kind.
		this.GroupType = GroupInfoType.Cmz;
		this.InitializeCommon(data);

		// Both values are read from the loaded point, so an edit made before this call is
		// replaced.
		this.HmiDisplayText = data.Data.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText);
		this.AutoReset = data.Data.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.AutoReset);
		return Task.CompletedTask;
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		// The base copy already holds the name, description and group, and the two CMZ settings
		// are written on top of it.
		var definition = this.GetCurrentData();
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, this.HmiDisplayText);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.AutoReset, this.AutoReset);
		return definition;
	}

	/// <inheritdoc/>
	public override async Task RefreshContent()
	{
		// Reloads only the group choices. The selected group, the display text and the auto reset
		// keep their values.
		await this.RefreshCommon();
	}

	#region Properties

	/// <summary>
	/// Orders 401 and 402 place these two after the common fields, which use orders 1 to 3 in the
	/// same group.
	/// </summary>
	[Display(
		Order = 401,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
		Name = nameof(FunctionConnectionPropertyResource.HmiDisplayText),
		Description = nameof(FunctionConnectionPropertyResource.HmiDisplayTextDescription))]
	public string HmiDisplayText
	{
		get => this.hmiDisplayText;
		set
		{
			// An ordinal comparison, so a change in letter case alone counts as a change and
			// raises a notification.
			if (string.Equals(this.hmiDisplayText, value, StringComparison.Ordinal))
			{
				return;
			}

			this.hmiDisplayText = value;
			this.OnPropertyChanged(nameof(this.HmiDisplayText));
		}
	}

	[Display(
		Order = 402,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
		Name = nameof(FunctionConnectionPropertyResource.AutoReset),
		Description = nameof(FunctionConnectionPropertyResource.AutoResetDescription))]
	public bool AutoReset
	{
		get => this.autoReset;
		set
		{
			if (this.autoReset == value)
			{
				return;
			}

			this.autoReset = value;
			this.OnPropertyChanged(nameof(this.AutoReset));
		}
	}
	#endregion
}
