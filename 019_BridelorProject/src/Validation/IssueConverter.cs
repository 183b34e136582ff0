/*
 * Wraps a validation Issue in a ProjectValidationIssue that records where in the project the issue
 * arose. Each overload passes its argument to the matching ProjectItemInfoConverter overload to
 * build the item info. The inner item stays ProjectValidationIssueItemInfo.Unknown unless a logic
 * diagram step or connection id is passed, in which case it names that id and its kind. The
 * methods are factories with no shared state, so validators such as LibraryValidator and
 * LocalizationValidator can call them in any order.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model;
using Calsavex.Shared.Types.IssueHandling;

namespace Bridelor.Project.Validation;

/// <summary>
/// Internal and static: only code in this assembly builds issues through it, and no instance is
/// ever created.
/// </summary>
internal static class IssueConverter
{
    /// <summary>
    /// Fallback for issues that cannot be tied to any project item: both the outer and inner
    /// location take their unknown forms, so only the Issue itself describes the problem.
    /// </summary>
    internal static ProjectValidationIssue Unknown(Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Unknown(),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	/// <summary>
	/// The overloads from here down to the localization collection share one pattern. The static
	/// type of the first argument picks both this method and the ProjectItemInfoConverter overload,
	/// and the inner item stays unknown because only the whole item is located.
	/// </summary>
	internal static ProjectValidationIssue Convert(ParameterCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(TargetSystemInfoDto targetSystem, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(targetSystem),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(CmzCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(ZoneCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(ZoneOperandCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(StepCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

    internal static ProjectValidationIssue Convert(ZoneInterlockCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(HardwareZoneInfoDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(SequenceInfoDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(PlantInfoDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(LogicDiagramDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	/// <summary>
	/// Narrows the location to one step inside the diagram: the outer info comes from the diagram
	/// DTO, and the inner info carries the step id tagged as LogicDiagramStep.
	/// </summary>
	internal static ProjectValidationIssue Convert(LogicDiagramDto dto, Issue issue, LogicDiagramStepId logicDiagramStepId)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.From(logicDiagramStepId, ProjectValidationIssueItemType.LogicDiagramStep),
        };
    }

	/// <summary>
	/// Gives the same step-level result as the DTO overload, for callers that hold only the diagram
	/// id. The outer info is built from that id with string.Empty as the second argument, instead
	/// of from data read off a DTO.
	/// </summary>
	internal static ProjectValidationIssue Convert(LogicDiagramId diagramId, Issue issue, LogicDiagramStepId logicDiagramStepId)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(diagramId, string.Empty),
            InnerItemInfo = ProjectValidationIssueItemInfo.From(logicDiagramStepId, ProjectValidationIssueItemType.LogicDiagramStep),
        };
    }

	/// <summary>
	/// Connection counterpart of the step overload: the inner info carries the connection id tagged
	/// LogicDiagramConnection, so step and connection issues in one diagram differ by item type.
	/// </summary>
	internal static ProjectValidationIssue Convert(LogicDiagramDto dto, Issue issue, LogicDiagramConnectionId logicDiagramConnectionId)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.From(logicDiagramConnectionId, ProjectValidationIssueItemType.LogicDiagramConnection),
        };
    }

	internal static ProjectValidationIssue Convert(FunctionTemplateDto template, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(template),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(FunctionCompositionDto item, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(item),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	internal static ProjectValidationIssue Convert(FunctionStructDto item, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(item),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	/// <summary>
	/// An instance is located together with the id of the collection that holds it, and both go to
	/// ProjectItemInfoConverter. Here the collection id comes first and the issue last.
	/// </summary>
	internal static ProjectValidationIssue Convert(FunctionCompositionInstanceCollectionId collectionId, FunctionCompositionInstanceDto item, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(collectionId, item),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

    internal static ProjectValidationIssue Convert(FunctionInterfaceDto template, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(template),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

	/// <summary>
	/// Same shape as the composition instance overload, for function instances and their collection
	/// id.
	/// </summary>
	internal static ProjectValidationIssue Convert(FunctionInstanceCollectionId collectionId, FunctionInstanceDto instance, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(collectionId, instance),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }

    /// <summary>
    /// LocalizationValidator reports every failing localization against the whole collection, so
    /// the inner item stays unknown.
    /// </summary>
    internal static ProjectValidationIssue Convert(LocalizationCollectionDto dto, Issue issue)
	{
        return new ProjectValidationIssue
        {
            Issue = issue,
            ProjectItemInfo = ProjectItemInfoConverter.Convert(dto),
            InnerItemInfo = ProjectValidationIssueItemInfo.Unknown(),
        };
    }
}
