/*
 * Reports an error when target system info is present but its model equals
 * TargetSystemModel.Empty; a null item gives an empty list rather than an issue.
 */
using System.Collections.Generic;
using Calsavex.Shared.Types.IssueHandling;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Validation;

internal static class CommonValidator
{
    
    internal static List<ProjectValidationIssue> Validate(TargetSystemInfoDto item)
    {
        var issues = new List<ProjectValidationIssue>();
        
        if (item != null)
        {
            if(item.TargetSystemModel.Equals(TargetSystemModel.Empty))
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueTargetSystemCannotBeEmptyForCodeGeneration, "Target System cannot be empty for Code generation");
                issues.Add(IssueConverter.Convert(item, issue));
            }
        }
        return issues;
    }
}
