using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.IssueHandling;

namespace Bridelor.Project.Validation
{
    /// <summary>
    /// Result container for the validation result. Contains two sides:
    /// 1. general infomation about the validation          =>  Meta-data (HasErrors, Has Warnings...)
    /// 2. specific payload from the specific validation    =>  Data
    /// </summary>
    /// <typeparam name="T">Object from model project of the validation type for full integration in viewmodel to support display and action.</typeparam>
    public abstract class ValidationResult<T>
    {
        /// <summary>
        /// HasWarnings keeps its default false, and Data stays unset until a derived class assigns
        /// it.
        /// </summary>
        protected ValidationResult()
        {
            HasErrors = false;
            ValidationIssues = new List<ProjectValidationIssue>();
        }

        /// <summary>
        /// Data payload of validation issue for display and action
        /// </summary>
        public T Data { get; protected set; }

        /// <summary>
        /// Get true if one result as "Error" has occurred it is not empty.
        /// </summary>
        public bool HasErrors { get; private set; }
        
        /// <summary>
        /// Get true if one result as "Warning" has occurred it is not empty.
        /// </summary>
        public bool HasWarnings { get; private set; }

        /// <summary>
        /// All validation issue
        /// </summary>
        /// <see cref="ProjectValidationIssue"/>
        public List<ProjectValidationIssue> ValidationIssues { get; private set; }

        /// <summary>
        /// Add validation issue(s) for the result
        /// </summary>
        internal void AddIssues(List<ProjectValidationIssue> validationIssues)
        {
                // Both flags accumulate across calls, so they reflect every issue in
                // ValidationIssues. Fatal counts as an error.
                HasErrors = HasErrors || validationIssues.Exists(vi => vi.Issue.Severity.Equals(Severity.Error) || vi.Issue.Severity.Equals(Severity.Fatal));
                HasWarnings = HasWarnings || validationIssues.Exists(vi => vi.Issue.Severity.Equals(Severity.Warning));
                ValidationIssues.AddRange(validationIssues);
        }

        /// <summary>
        /// Add validation issue(s) for the result
        /// </summary>
        internal void AddIssues(params ProjectValidationIssue[] validationIssues)
        {
            // The params overload forwards to the list overload, so the flags accumulate the same
            // way.
            AddIssues(validationIssues.ToList());
        }
    }
}
