/*
 * Defines the data carried by project validation. An Issue is paired with the project item it
 * belongs to and optional inner-item details, and a result type gathers such issues and may also
 * carry data. All setters are internal and the inner-item info constructors are private, so that
 * info is made only through its two factories. The result factories each start from an empty
 * result and fill it through the inherited AddIssues and Data members.
 */
using System.Linq;
using Calsavex.Shared.Id;
using Calsavex.Shared.Types.Nothing;
using Calsavex.Shared.Types.IssueHandling;
using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Validation
{
    public class ProjectValidationIssue
    {
        public Issue Issue { get; internal set; }

        public ProjectItemInfoDto ProjectItemInfo { get; internal set; }

        public ProjectValidationIssueItemInfo InnerItemInfo { get; internal set; }
    }

    public class ProjectValidationIssueItemInfo
    {
        public IGuidBasedId IssueItemId { get; internal set; }

        public ProjectValidationIssueItemType IssueItemType { get; internal set; }

        private ProjectValidationIssueItemInfo(ProjectValidationIssueItemType issueItemType)
        {
            IssueItemType = issueItemType;
        }

        private ProjectValidationIssueItemInfo(IGuidBasedId issueItemId, ProjectValidationIssueItemType issueItemType)
        {
            IssueItemId = issueItemId;
            IssueItemType = issueItemType;
        }

        /// <summary>
        /// Leaves IssueItemId unset, so it stays null. Code reading Unknown items must handle a
        /// null id.
        /// </summary>
        internal static ProjectValidationIssueItemInfo Unknown()
        {
            return new ProjectValidationIssueItemInfo(ProjectValidationIssueItemType.Unknown);
        }

        internal static ProjectValidationIssueItemInfo From(IGuidBasedId issueItemId, ProjectValidationIssueItemType issueItemType)
        {
            return new ProjectValidationIssueItemInfo(issueItemId, issueItemType);
        }
    }

    public sealed class ProjectValidationResult<T> : ValidationResult<T>
    {
        internal ProjectValidationResult()
        {
        }

        /// <summary>
        /// Empty and both Nothing overloads return ProjectValidationResult&lt;Nothing&gt; whatever
        /// T is, so they act as data-less factories reachable from any instantiation.
        /// </summary>
        public static ProjectValidationResult<Nothing> Empty()
        {
            return new ProjectValidationResult<Nothing>();
        }

        public static ProjectValidationResult<Nothing> Nothing(params ProjectValidationIssue[] validationIssues)
        {
            // Copies the params array into a List and reuses the list overload, so both overloads
            // add the same issues in the same order.
            return ProjectValidationResult<T>.Nothing(validationIssues.ToList());
        }

        public static ProjectValidationResult<Nothing> Nothing(List<ProjectValidationIssue> validationIssues)
        {
            var validationResult = new ProjectValidationResult<Nothing>();
            validationResult.AddIssues(validationIssues);
            return validationResult;
        }

        public static ProjectValidationResult<T> Create(List<ProjectValidationIssue> validationIssues)
        {
            var validationResult = new ProjectValidationResult<T>();
            validationResult.AddIssues(validationIssues);
            return validationResult;
        }

        public static ProjectValidationResult<T> Create(T data, List<ProjectValidationIssue> validationIssues)
        {
            var validationResult = new ProjectValidationResult<T>();
            validationResult.AddIssues(validationIssues);
            validationResult.Data = data;
            return validationResult;
        }

        /// <summary>
        /// Carries the data with no issues added.
        /// </summary>
        public static ProjectValidationResult<T> Create(T data)
        {
            return new ProjectValidationResult<T> { Data = data };
        }
    }
}
