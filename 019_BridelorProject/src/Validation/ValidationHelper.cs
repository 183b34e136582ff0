/*
 * Checks a variable name against three rules in order and returns the first failure: it must not
 * be null or empty, it must conform to PLC open naming according to PlcOpenHelper, and it must
 * contain no '.' character.
 */
using Calsavex.PlcOpen.Common;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;

namespace Bridelor.Project.Validation
{
    /// <summary>
    /// Groups all the validation methods that are used in zones, steps or parameter
    /// </summary>
    internal static class ValidationHelper
    {
        /// <summary>
        /// additionalInfo is appended to the name for messages; for example, 'Motor1' with 'Zone A'
        /// gives 'Motor1 | Zone A'. The empty-name message shows only additionalInfo.
        /// </summary>
        public static Maybe<Issue> ValidateVariableName(string name, string additionalInfo = "")
        {
            var infoText = name ?? "";

            if (!string.IsNullOrEmpty(additionalInfo))
            {
                infoText = name + " | " + additionalInfo;
            }

            if (string.IsNullOrEmpty(name))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueTextCannotBeNull, $"Name cannot be null or empty. {additionalInfo}");
            }

            if (!PlcOpenHelper.IsNamePlcOpenConform(name))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueValueMustPlcConform, $"Name must be PLC Open conform. '{infoText}'");
            }

            var i = ValueValidator.DoesNotContain(name, "\\.");

            if (i.HasValue)
            {
                return i.Value;
            }

            return Maybe.Nothing<Issue>();
        }
    }
}
