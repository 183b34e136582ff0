using System.Collections.Generic;
using Calsavex.Shared.Types.IssueHandling;
using Bridelor.Project.Validation;

namespace Bridelor.CodeGeneration.CodeGeneration;

public abstract class CodeGenerationResult<T>
{
    /// <summary>
    /// T = typeof XcCodeObject
    /// </summary>
    public abstract T Result { get; }
    /// <summary>
    /// Prased code object for save to artifact
    /// </summary>
    public abstract string SourceCode { get; }
    /// <summary>
    /// Indicates errors in the validationIssue list
    /// </summary>
    public bool HasErrors { get; private set; }
    /// <summary>
    /// Indicates warnings in the validationIssue list
    /// </summary>
    public bool HasWarnings { get; private set; }
    /// <summary>
    /// Calls HasError and HasWarning methods to check validation issues
    /// </summary>
    /// <param name="validationIssues">The error and warning list from all Settingsdata</param>
    internal void SetIssues(List<ProjectValidationIssue> validationIssues)
    {
        // Fatal counts as an error here. Any other severity sets neither flag, and an empty list
        // clears both. A null list throws at the first Exists call, before any property changes.
        HasErrors = validationIssues.Exists(vi => vi.Issue.Severity == Severity.Error || vi.Issue.Severity == Severity.Fatal);
        HasWarnings = validationIssues.Exists(vi => vi.Issue.Severity == Severity.Warning);
        // Keeps the caller's list itself, so later edits show through ValidationIssues without
        // updating HasErrors or HasWarnings.
        ValidationIssues = validationIssues;
    }
    /// <summary>
    /// The list for all found errors/warnings
    /// </summary>
    public List<ProjectValidationIssue> ValidationIssues { get; private set; } = new();
}
