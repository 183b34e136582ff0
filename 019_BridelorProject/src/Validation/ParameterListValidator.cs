using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation;

/// <summary>
/// Parameter lists have no rule of their own (no issue id names one), so it reports nothing.
/// </summary>
internal class ParameterListValidator
{
    internal static IEnumerable<ProjectValidationIssue> Validate(ParameterListCollectionDto collection) => [];
}
