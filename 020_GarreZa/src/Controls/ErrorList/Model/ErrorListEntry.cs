/*
 * Holds one row of the error list: an id, a severity, a numeric code, text, a source, and the
 * project configuration, item type and item instance the row refers to. The Display attributes
 * take column names and tooltips from a resource class.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Controls.ErrorList.Model;

internal class ErrorListEntry
{
    /// <summary>
    /// Hidden from property-browsing views; the view model keeps a set of these ids to detect and
    /// skip duplicate entries.
    /// </summary>
    [Browsable(false)]
    public ErrorEntryId Id { get; set; }

    public ErrorListSeverity Severity { get; set; }

    [Display(
        ResourceType = typeof(ErrorListResource),
        Name = nameof(ErrorListResource.ErrorListEntry_ErrorCode_DisplayName),
        Description = nameof(ErrorListResource.ErrorListEntry_ErrorCode_Description))]
    public int ErrorCode { get; set; }

    [Display(
        ResourceType = typeof(ErrorListResource),
        Name = nameof(ErrorListResource.ErrorListEntry_Description_DisplayName),
        Description = nameof(ErrorListResource.ErrorListEntry_Description_Description))]
    public string Description { get; set; }

    [Display(
        ResourceType = typeof(ErrorListResource),
        Name = nameof(ErrorListResource.ErrorListEntry_ErrorSource_DisplayName),
        Description = nameof(ErrorListResource.ErrorListEntry_ErrorSource_Description))]
    public string ErrorSource { get; set; }

    public ProjectConfigurationId ProjectId { get; set; }

    public ProjectItemTypeId TypeId { get; set; }

    public ProjectItemInstanceId InstanceId { get; set; }
}
