/*
 * Edits the data type of a local function connection point and, when that type is derived, its
 * derived type name. InitializeAsync runs the base setup, fills the PlcType selection and
 * preselects the stored DataType. GetData writes both values onto the definition from
 * GetCurrentData. Unlike the input and output views, it neither sets GroupType nor stores a
 * ZoneName.
 */
namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;

internal class FunctionConnectionPropertyViewLocal : FunctionConnectionPropertyViewBase
{
	private ItemSelection<FunctionConnectionDataTypes> plcType;
	private string dataTypeNameDerived;

	public FunctionConnectionPropertyViewLocal(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		var fP = data.Data;

		this.InitializeCommon(data);

		var selectedDataType = fP.DataType;
		// Here the item list is copied into a new ObservableCollection instead of being assigned
		// directly.
		this.PlcType = new ItemSelection<FunctionConnectionDataTypes>
		{
			Items = new ObservableCollection<SelectionValue<FunctionConnectionDataTypes>>(
				SelectionTypes.GetDataTypeItems(Array.Empty<FunctionConnectionDataTypes>())),
		};

		// Selects the item equal to the stored DataType after the list exists.
		this.PlcType.SetSelected(sel => sel.Equals(selectedDataType));
		this.DataTypeNameDerived = fP.DataTypeNameDerived;
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		var definition = this.GetCurrentData();
		// DataTypeNameDerived is stored whatever type is selected, so hiding the row does not
		// clear it.
		definition.DataType = this.PlcType.SelectedItem.Value;
		definition.DataTypeNameDerived = this.DataTypeNameDerived;
		return definition;
	}

	/// <inheritdoc/>
	public override async Task RefreshContent()
	{
		await this.RefreshCommon();
	}

	#region Properties

	[Display(
		Order = 701,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
		Name = nameof(FunctionConnectionPropertyResource.PlcType),
		Description = nameof(FunctionConnectionPropertyResource.PlcTypeDescription))]
	[CustomEditor(typeof(SelectionControl))]
	public ItemSelection<FunctionConnectionDataTypes> PlcType
	{
		get => this.plcType;
		set
		{
			if (Equals(this.plcType, value))
			{
				return;
			}

			this.plcType = value;
			// The visibility flag is raised first, so the bound row is re-evaluated on each new
			// selection instance.
			this.OnPropertyChanged(nameof(this.IsDataTypeNameDerivedVisible));
			this.OnPropertyChanged(nameof(this.PlcType));
		}
	}

	[Browsable(false)]
	public bool IsDataTypeNameDerivedVisible => this.PlcType.SelectedItem.Value == FunctionConnectionDataTypes.derived;

	[Display(
		Order = 702,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
		Name = nameof(FunctionConnectionPropertyResource.DataTypeNameDerived),
		Description = nameof(FunctionConnectionPropertyResource.DataTypeNameDerivedDescription))]
	[ComponentVisibleBinding(nameof(IsDataTypeNameDerivedVisible))]
	public string DataTypeNameDerived
	{
		get => this.dataTypeNameDerived;
		set
		{
			// Ordinal comparison: a case-only change counts as new.
			if (string.Equals(this.dataTypeNameDerived, value, StringComparison.Ordinal))
			{
				return;
			}

			this.dataTypeNameDerived = value;
			this.OnPropertyChanged(nameof(this.DataTypeNameDerived));
		}
	}

	#endregion
}
