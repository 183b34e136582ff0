using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation;

/// <summary>
/// Has no members, so it reports nothing.
/// </summary>
internal class ParameterListValidator
{
}
