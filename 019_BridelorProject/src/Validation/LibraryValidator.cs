/*
 * Validates a function library in stages: compositions, then structs, then interfaces. Each stage
 * returns at once if it found any issues, so a later stage runs only when every earlier stage
 * passed. Templates are checked last, and each may add both a name issue and a template issue.
 */
using Bridelor.Project.Model.Dto;
using Calsavex.Shared.Types.IssueHandling;

namespace Bridelor.Project.Validation;

public static class LibraryValidator
{
	internal static List<ProjectValidationIssue> Validate(FunctionLibraryInstanceDto library)
	{
		// Validate all CallCompositions from all templates
		var issues = FunctionCompositionValidator.Validate(library.Compositions);
		if (issues.Any())
			return issues;

		// Validate all structs
		issues = FunctionStructValidator.Validate(library.Structs);
		if (issues.Any())
			return issues;

		// Validate all interfaces
		issues = FunctionInterfaceValidator.Validate(library.Interfaces);
		if (issues.Any())
			return issues;

		// Validate all functions
		foreach (var template in library.Templates)
		{
			var issue = ValidationHelper.ValidateVariableName(template.Name, "");
			if (issue.HasValue)
				issues.Add(IssueConverter.Convert(template, issue.Value));

			var functionIssue = FunctionValidator.ValidateTemplate(template, library.Interfaces);
			if (functionIssue.HasValue)
				issues.Add(IssueConverter.Convert(template, functionIssue.Value));
		}

		return issues;
	}
}
