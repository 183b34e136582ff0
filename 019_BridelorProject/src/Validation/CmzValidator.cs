/*
 * Checks CMZ definitions for naming, type-dependent option rules and parameter references, and
 * reports at most one Issue per CMZ. The collection overload runs the single-CMZ check on each
 * entry and converts each issue it finds against the collection. The single-CMZ check runs in a
 * fixed order: variable name, then restrictions for non-BOOL types, then parameter checks chosen
 * by ParameterMode. The first failure is returned and the later checks are skipped. A null
 * parameter scope skips the lookups of referenced parameters.
 */
using System.Collections.Generic;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.Extensions;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Validation;

public static class CmzValidator
{
    
    /// <summary>
    /// Issues are attributed to the collection, not to the individual CMZ, through IssueConverter.
    /// </summary>
    internal static List<ProjectValidationIssue> Validate(CmzCollectionDto collection, Dictionary<ParameterId,ParameterDto> scopedParameter)
    {
        var issueList = new List<ProjectValidationIssue>();
        foreach (var cmz in  collection.Cmzs)
        {
            
            var issue = Validate(cmz, scopedParameter);
            if (issue.HasValue)
            {
                issueList.Add(IssueConverter.Convert(collection, issue.Value));
            }
        }
        return issueList;
    }
    
    public static Maybe<Issue> Validate(CmzDto cmz, Dictionary<ParameterId,ParameterDto> scopedParameter = null)
    {
        var validationResult = ValidationHelper.ValidateVariableName(cmz.Name);
        if (validationResult.HasValue)
        {
            return validationResult;
        }

        // BOOL CMZs may be inverted and may use any mode; the two rules below apply only to other
        // types.
        if (cmz.PlcOpenType != PlcOpenSimpleDataTypes.BOOL)
        {
            if (cmz.Inverted )
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueOnlyCmzOfTypeBoolCanBeInverted, $"Only Cmz of type '{nameof(PlcOpenSimpleDataTypes.BOOL)}' can be inverted. Cmz Type {cmz.PlcOpenType}(Cmz = {cmz.Name})");
            }
        
            if (cmz.ParameterMode == ParameterMode.Expression)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueNotAllowedExpressionMode, $"{nameof(ParameterMode)} mode is not allowed. Expression mode {cmz.ParameterMode}(Cmz = {cmz.Name})");
            }
        }
        
        var validationParameterResult = ValidateParameter(cmz, scopedParameter);
        if (validationParameterResult.HasValue)
        {
            return validationParameterResult;
        }

        return Maybe.Nothing<Issue>();
    }


    /// <summary>
    /// Public entry for the parameter part alone. BOOL needs no parameters and Window needs three.
    /// Every other mode needs one connected parameter, and that includes Expression when this
    /// method is called directly rather than through Validate.
    /// </summary>
    public static Maybe<Issue> ValidateParameter(CmzDto cmz, Dictionary<ParameterId, ParameterDto> scopedParameter = null)
    {
        if (cmz.PlcOpenType == PlcOpenSimpleDataTypes.BOOL)
        {
            return Maybe.Nothing<Issue>();
        }
        if(cmz.ParameterMode == ParameterMode.Window)
        {
            return ValidateWindow(cmz, scopedParameter);
        }
        
        return ValidateCompareFunctions(cmz, scopedParameter);
    }

    private static Maybe<Issue> ValidateCompareFunctions(CmzDto cmz, Dictionary<ParameterId, ParameterDto> scopedParameter)
    {
        // An empty Guid means no parameter was chosen; this is checked even when no scope is
        // given.
        if (cmz.ConnectedParameter.Guid.IsEmpty())
        {
            return Issue.Error(WellKnownProjectIssueIds.IssueParameterNeededForFunction, $"A Parameter must be selected needed for the function {cmz.ParameterMode}");
        }
        // Without a scope no existence check is made, so this path never touches a null dictionary.
        return scopedParameter == null ? Maybe.Nothing<Issue>() : ValidateParameterExists(scopedParameter, cmz.ConnectedParameter);
    }

    private static Maybe<Issue> ValidateWindow(CmzDto cmz, Dictionary<ParameterId, ParameterDto> scopedParameter)
    {
        // If any of the three is empty, one combined error is returned, before the scope is
        // consulted.
        if (cmz.ConnectedParameter.Guid.IsEmpty() 
            || cmz.ParameterWindowLower.Guid.IsEmpty() 
            || cmz.ParameterWindowUpper.Guid.IsEmpty())
        {
            return Issue.Error(WellKnownProjectIssueIds.IssueAllParametersNeededForWindow, "All parameters must be selected for Window");
        }

        // Without a scope no existence or compatibility check is made, as for the other modes.
        if (scopedParameter == null)
        {
            return Maybe.Nothing<Issue>();
        }

        // Existence is checked before compatibility, so the compatibility check only sees ids that
        // are present.
        var result = ValidateParameterExists(scopedParameter, cmz.ConnectedParameter, cmz.ParameterWindowLower, cmz.ParameterWindowUpper);
        if (result.HasValue)
        {
            return result;
        }

        return ParameterValidator.ValidateParameterCompatibility(scopedParameter, new[]
        {cmz.ConnectedParameter, cmz.ParameterWindowLower, cmz.ParameterWindowUpper});
    }

    /// <summary>
    /// Stops at the first id not found in the scope; the message does not say which id was missing.
    /// </summary>
    private static Maybe<Issue> ValidateParameterExists(Dictionary<ParameterId, ParameterDto> scopedParameter, params ParameterId[] parameterIds)
    {
        foreach (var id in parameterIds)
        {
            if(!scopedParameter.ContainsKey(id))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotExist, "Parameter not exists.");
            }
        }
        return Maybe.Nothing<Issue>();
    }
}
