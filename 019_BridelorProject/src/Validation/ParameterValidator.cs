/*
 * Checks PLCopen-typed parameter definitions and turns any failures into project-level issues. The
 * collection entry point runs the single-parameter check on each parameter and wraps each failure
 * with IssueConverter. The single-parameter check runs the name rules first, then picks a value
 * check by type. Numeric types go through range checks of both limits and the initial value, while
 * BOOL and TIME only check the initial value's text. Every check stops at its first failure, so a
 * parameter yields at most one issue. A separate helper compares the types of parameters fetched
 * by id from a scoped dictionary.
 */
using System.Collections.Generic;
using System.Globalization;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Validation
{
    internal static class ParameterValidator
    {
        /// <summary>
        /// An empty collection gives an empty list. The converted issue carries the collection, not
        /// the single parameter, as its item context.
        /// </summary>
        internal static List<ProjectValidationIssue> Validate(ParameterCollectionDto parameterCollection)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var parameter in parameterCollection.Parameters)
            {
                var projectIssue = Validate(parameter);
                if (projectIssue.HasValue)
                {
                    resultIssues.Add(IssueConverter.Convert(parameterCollection, projectIssue.Value));
                }
            }
            return resultIssues;
        }

        /// <summary>
        /// Returns the first failing check in this order: the variable-name rule, then the
        /// escaped-dot pattern in the name, then the type-specific value check. Types that are
        /// neither numeric, BOOL nor TIME pass once the name checks succeed.
        /// </summary>
        internal static Maybe<Issue> Validate(ParameterDto parameter)
        {
            var issue = ValidationHelper.ValidateVariableName(parameter.Name);
            if (issue.HasValue)
            {
                return issue;
            }

            issue = ValueValidator.DoesNotContain(parameter.Name, "\\.");
            if (issue.HasValue)
            {
                return issue.Value;
            }

            if (ValueValidator.IsNumericType(parameter.PlcOpenType))
            {
                issue = ValidatePlcDatatypeValueRange(parameter);
                if (issue.HasValue)
                {
                    return issue.Value;
                }
            }
            else
            {
                // BOOL and TIME are distinct types, so at most one of the two following checks
                // runs.
                if (parameter.PlcOpenType == PlcOpenSimpleDataTypes.BOOL)
                {
                    issue = ValidatePlcDatatypeValueBool(parameter.InitialValue);
                    if (issue.HasValue)
                    {
                        return issue.Value;
                    }
                }

                if (parameter.PlcOpenType == PlcOpenSimpleDataTypes.TIME)
                {
                    issue = ValidatePlcDatatypeValueTime(parameter.InitialValue);
                    if (issue.HasValue)
                    {
                        return issue.Value;
                    }
                }
            }
            return Maybe.Nothing<Issue>();
        }

        /// <summary>
        /// Accepts TRUE or FALSE in any case and with surrounding white space. For example, " true
        /// " trims and upper-cases to TRUE and passes, while "1" or "yes" yields the
        /// must-be-from-type error. Null gets its own error.
        /// </summary>
        public static Maybe<Issue> ValidatePlcDatatypeValueBool(string? initValue)
        {
            var trueValue = "TRUE";
            var falseValue = "FALSE";
            if (initValue == null)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueValueCannotBeNull, "Value cannot be null.");
            }

            var testval = initValue.Trim().ToUpper();
            if (testval.Equals(trueValue) || testval.Equals(falseValue))
            {
                return Maybe.Nothing<Issue>();
            }

            return Issue.Error(WellKnownProjectIssueIds.IssueInitValueMustBeFromType, $"Init value must be {trueValue} or {falseValue}.");
        }

        /// <summary>
        /// Null is rejected before the format check, so ValueValidator.IsPlcTimeFormat never
        /// receives null from here.
        /// </summary>
        public static Maybe<Issue> ValidatePlcDatatypeValueTime(string? initValue)
        {
            if (initValue == null)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueValueCannotBeNull, "Value cannot be null.");
            }

            if (ValueValidator.IsPlcTimeFormat(initValue))
            {
                return Maybe.Nothing<Issue>();
            }

            return Issue.Error(WellKnownProjectIssueIds.IssueInitValueMustBeFromType, "Init value must be PLC Time format. e.g.T#10S = 10 seconds");
        }

        /// <summary>
        /// Checks LimitMin, then LimitMax, then InitialValue against the range of the parameter's
        /// PLC type, returning the first issue found.
        /// </summary>
        private static Maybe<Issue> ValidatePlcDatatypeValueRange(ParameterDto parameter)
        {
            var issue = ValueValidator.ValidateInRangeOfPlcDataType(parameter.PlcOpenType, parameter.LimitMin, ValidationResources.ValidationParameter_LimitMin);
            if (issue.HasValue)
            {
                return issue.Value;
            }

            issue = ValueValidator.ValidateInRangeOfPlcDataType(parameter.PlcOpenType, parameter.LimitMax, ValidationResources.ValidationParameter_LimitMax);
            if (issue.HasValue)
            {
                return issue.Value;
            }

            // NumberStyles.Any with the invariant culture accepts signs, exponents, thousands
            // separators and a currency symbol, so "1,000" reads as 1000 and "1.5e2" as 150. A
            // null or non-numeric initial value fails parsing and yields the must-be-numeric
            // error.
            if (double.TryParse(parameter.InitialValue, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out double initialValueDouble))
            {
                issue = ValueValidator.ValidateInRangeOfPlcDataType(parameter.PlcOpenType, initialValueDouble, ValidationResources.ValidationParameter_InitialValue);
            }
            else
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueValueMustBeNumeric, ValidationResources.ValidationParameter_ValueMustBeNumeric);
            }
            return issue;
        }

        /// <summary>
        /// Returns an error naming the first parameter whose PlcOpenType differs from that of the
        /// first id. For example, ids for an INT and a REAL parameter flag the REAL one. An empty
        /// id list passes, and an id absent from the dictionary makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        internal static Maybe<Issue> ValidateParameterCompatibility(Dictionary<ParameterId, ParameterDto> scopedParameter, params ParameterId[] parameterIds)
        {
            ArgumentNullException.ThrowIfNull(parameterIds, nameof(parameterIds));
            if (parameterIds.Length == 0)
            {
                return Maybe.Nothing<Issue>();
            }

            var plcDatatype = scopedParameter[parameterIds[0]].PlcOpenType;
            foreach (var parameterId in parameterIds)
            {
                var parameter = scopedParameter[parameterId];
                if (parameter.PlcOpenType != plcDatatype)
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueParameterAreNotFromSamePlcType, "Parameter in window are not from same Type. Parameter = " + parameter.Name);
                }
            }
            return Maybe.Nothing<Issue>();
        }
    }
}
