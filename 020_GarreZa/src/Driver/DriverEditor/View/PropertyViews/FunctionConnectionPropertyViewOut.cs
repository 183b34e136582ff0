/*
 * Edits the output description of an output function connection point and, like the input views,
 * stores the view's Name under ZoneName on save. InitializeAsync sets the Zone group type before
 * the base setup and reads the description by its key. GetData writes it back under the same key
 * onto the definition from GetCurrentData.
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

internal class FunctionConnectionPropertyViewOut : FunctionConnectionPropertyViewBase
{
	private string descriptionOutput;

	public FunctionConnectionPropertyViewOut(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		var fP = data.Data;

		// Zone grouping is set before InitializeCommon, matching the input views.
		this.GroupType = GroupInfoType.Zone;
		this.InitializeCommon(data);

		this.DescriptionOutput = fP.Get<string>(OutputDescription);
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		var definition = this.GetCurrentData();
		definition.Set(OutputDescription, this.DescriptionOutput);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, this.Name);
		return definition;
	}

	/// <inheritdoc/>
	public override async Task RefreshContent()
	{
		await this.RefreshCommon();
	}

	#region Properties

	/// <summary>
	/// No Order is given here, unlike the properties of the other views.
	/// </summary>
	[Display(
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupOutput),
		Name = nameof(FunctionConnectionPropertyResource.DescriptionOutput),
		Description = nameof(FunctionConnectionPropertyResource.DescriptionOutputDescription))]
	public string DescriptionOutput
	{
		get => this.descriptionOutput;
		set
		{
			// The comparison is ordinal and null-aware, so only a real text change raises the
			// notification.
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
