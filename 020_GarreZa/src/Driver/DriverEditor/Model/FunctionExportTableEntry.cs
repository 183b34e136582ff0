/*
 * Represents one row of a table for choosing function templates to export. Export is the user's
 * choice for the row, Id is hidden from property views, and Name and Version take localized
 * captions from FunctionResource.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Driver.DriverEditor.Model;

internal class FunctionExportTableEntry
{
	#region Properties

	public bool Export {get;set;}

	[Browsable(false)]
	public FunctionTemplateId Id {get;set;}

	/// <summary>
	/// The same resource key serves as both the caption and the description.
	/// </summary>
	[Display(ResourceType = typeof(FunctionResource), Name = nameof(FunctionResource.FunctionExportTableEntry_Name), Description = nameof(FunctionResource.FunctionExportTableEntry_Name))]
	public string Name {get;set;}
	[Display(ResourceType = typeof(FunctionResource), Name = nameof(FunctionResource.FunctionExportTableEntry_Version), Description = nameof(FunctionResource.FunctionExportTableEntry_Version))]
	public string Version {get;set;}

	#endregion
}
