/*
 * Backs the property grid for an external I/O function connection point. InitializeAsync copies
 * the point's data type, derived type name, hardware flag, hardware direction and persistence flag
 * from the source definition into bindable properties, and GetData writes them back onto the
 * definition returned by GetCurrentData. Both selection properties get their item lists from
 * SelectionTypes, called with an empty array. Two Browsable(false) flags feed
 * ComponentVisibleBinding, so the derived type name shows only for the derived data type and the
 * direction only while HardwareIo is on. RefreshContent hands off to RefreshCommon.
 */
namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using static Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys;

internal class FunctionConnectionPropertyViewExternalIo : FunctionConnectionPropertyViewBase
{
	/// <summary>
	/// Selection of data-type choices; the value of its selected item becomes the definition's
	/// DataType in GetData.
	/// </summary>
	private ItemSelection<FunctionConnectionDataTypes> plcType;
	private string dataTypeNameDerived;
	private bool persistent;
	private bool hardwareIo;
	/// <summary>
	/// Selection of hardware directions; GetData stores its selected value under the Hardware key.
	/// </summary>
	private ItemSelection<FunctionConnectionTypes.FunctionHardwareDirection> hardware;

	public FunctionConnectionPropertyViewExternalIo(
		PropertyIdSet propertyIdSet)
		: base(propertyIdSet)
	{
	}

	/// <inheritdoc/>
	internal override async Task InitializeAsync(FunctionPointPropertyViewRelevantData data)
	{
		var fP = data.Data;
		// The base setup runs before any of the type-specific properties below are assigned.
		this.InitializeCommon(data);

		var selectedDataType = fP.DataType;
		this.PlcType = new ItemSelection<FunctionConnectionDataTypes>
		{
			Items = SelectionTypes.GetDataTypeItems(Array.Empty<FunctionConnectionDataTypes>()),
		};
		// Preselects the item whose value equals the stored DataType, so the stored value has to
		// be one of the listed items to appear selected.
		this.PlcType.SetSelected(sel => sel.Equals(selectedDataType));
		this.DataTypeNameDerived = fP.DataTypeNameDerived;

		// The stored direction is read here, but it is applied only after the Hardware selection
		// below has been built with its items.
		var selectedHardware = fP.Get<FunctionConnectionTypes.FunctionHardwareDirection>(
			WellKnownFunctionConnectionPointPropertyKeys.Hardware);
		this.HardwareIo = fP.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.HardwareIo);
		this.Hardware = new ItemSelection<FunctionConnectionTypes.FunctionHardwareDirection>
		{
			Items = SelectionTypes.GetDirectionItems(Array.Empty<FunctionConnectionTypes.FunctionHardwareDirection>()),
		};
		this.Hardware.SetSelected(sel => sel.Equals(selectedHardware));

		this.Persistent = fP.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.Persistent);
	}

	/// <inheritdoc/>
	internal override FunctionConnectionPointDefinitionDto GetData()
	{
		// Starts from the base's current definition and overwrites only the keys this view owns.
		// DataTypeNameDerived and Hardware are written even while their rows are hidden, so a
		// value entered earlier is kept after switching away from derived or clearing HardwareIo.
		var definition = this.GetCurrentData();
		definition.DataType = this.PlcType.SelectedItem.Value;
		definition.DataTypeNameDerived = this.DataTypeNameDerived;

		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.Hardware, this.Hardware.SelectedItem.Value);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.Persistent, this.Persistent);
		definition.Set(WellKnownFunctionConnectionPointPropertyKeys.HardwareIo, this.HardwareIo);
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
			// object.Equals treats two nulls, or the same instance, as unchanged, so assigning the
			// current selection again raises no notification.
			if (Equals(this.plcType, value))
			{
				return;
			}

			this.plcType = value;
			// A new selection also re-raises the visibility flag, so the bound DataTypeNameDerived
			// row is evaluated again.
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
			// The comparison is ordinal, so a change in letter case alone counts as a new value
			// and raises the notification.
			if (string.Equals(this.dataTypeNameDerived, value, StringComparison.Ordinal))
			{
				return;
			}

			this.dataTypeNameDerived = value;
			this.OnPropertyChanged(nameof(this.DataTypeNameDerived));
		}
	}

	[Display(
		Order = 703,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupCommon),
		Name = nameof(FunctionConnectionPropertyResource.Persistent),
		Description = nameof(FunctionConnectionPropertyResource.PersistentDescription))]
	public bool Persistent
	{
		get => this.persistent;
		set
		{
			if (this.persistent == value)
			{
				return;
			}

			this.persistent = value;
			this.OnPropertyChanged(nameof(this.Persistent));
		}
	}

	[Display(
		Order = 801,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupHardware),
		Name = nameof(FunctionConnectionPropertyResource.HardwareIo),
		Description = nameof(FunctionConnectionPropertyResource.HardwareIoDescription))]
	public bool HardwareIo
	{
		get => this.hardwareIo;
		set
		{
			if (this.hardwareIo == value)
			{
				return;
			}

			this.hardwareIo = value;
			// Toggling HardwareIo raises the direction row's visibility flag together with its own
			// change.
			this.OnPropertyChanged(nameof(this.IsHardwareDirectionVisible));
			this.OnPropertyChanged(nameof(this.HardwareIo));
		}
	}

	[Browsable(false)]
	public bool IsHardwareDirectionVisible => this.HardwareIo;

	[Display(
		Order = 802,
		ResourceType = typeof(FunctionConnectionPropertyResource),
		GroupName = nameof(FunctionConnectionPropertyResource.GroupHardware),
		Name = nameof(FunctionConnectionPropertyResource.HardwareDirection),
		Description = nameof(FunctionConnectionPropertyResource.HardwareDirectionDescription))]
	[ComponentVisibleBinding(nameof(IsHardwareDirectionVisible))]
	[CustomEditor(typeof(SelectionControl))]
	public ItemSelection<FunctionConnectionTypes.FunctionHardwareDirection> Hardware
	{
		get => this.hardware;
		set
		{
			if (Equals(this.hardware, value))
			{
				return;
			}

			this.hardware = value;
			this.OnPropertyChanged(nameof(this.Hardware));
		}
	}
	#endregion
}
