/*
 * Checks function templates and function instances. ValidateTemplate returns the first problem in
 * one template: bad or repeated connection points, then interfaces the template claims but cannot
 * match. Validate walks an instance collection and can add up to three issues per instance: its
 * name, whether its template exists, and whether its mapped links point to parameters of the right
 * types. The link check needs the template, so instances whose template is missing skip it.
 */
using Calsavex.Shared.Types;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Validation;

internal static class FunctionValidator
{
    internal static Maybe<Issue> ValidateTemplate(FunctionTemplateDto template, List<FunctionInterfaceDto> interfaces)
    {
        var taken = new HashSet<string>();
        // Each connection point is fully validated before its name is tested for uniqueness, so an
        // invalid name is reported ahead of a duplicate.
        foreach (var cp in template.ConnectionPoints)
        {
            var maybeIssue = ValidateTemplateConnectionPoint(cp);
            if (maybeIssue.HasValue)
                return maybeIssue;
            if (taken.Contains(cp.Name))
                return Issue.Error(WellKnownProjectIssueIds.IssueConnectionPointNameAlreadyExists,
                    $"Another connection Point with the same name already exists. '{cp.Name}'");
            taken.Add(cp.Name);
        }

        if (template.InterfaceIds.Count > 0)
        {
            // ToDictionary throws if two interfaces share an Id. The lookup is built only when the
            // template lists any interface ids.
            var functions = interfaces.ToDictionary(i => i.Id);

            foreach (var interfaceId in template.InterfaceIds)
            {
                // Interface ids with an empty Guid are ignored instead of being reported as
                // missing.
                if (interfaceId.Guid.IsEmpty())
                    continue;
                if (!functions.ContainsKey(interfaceId))
                    return Issue.Error(
                        WellKnownProjectIssueIds.IssueFunctionTemplateInterfaceDoesNotExist,
                        $"Function Template has no project reference to the interface. '{template.Name}'");

                // Every connection point of the interface needs a template point with the same
                // name and data type. For example, interface point "Speed" of type A is not
                // satisfied by a template point "Speed" of type B. Extra template points are
                // allowed.
                foreach (var cp in functions[interfaceId].ConnectionPoints)
                    if (!template.ConnectionPoints.Any(tcp => tcp.Name.Equals(cp.Name) && tcp.DataType.Equals(cp.DataType)))
                        return Issue.Error(
                            WellKnownProjectIssueIds.IssueFunctionTemplateInterfaceConnectionPointDoesNotExist,
                            $"Function Template has no connection point to match the interface connection point '{cp.DataType} {cp.Name}' in '{template.Name}'");
            }
        }

        return Maybe.Nothing<Issue>();
    }

    private static Maybe<Issue> ValidateTemplateConnectionPoint(FunctionConnectionPointDefinitionDto connectionPoint)
    {
        var maybeNameIssue = ValidationHelper.ValidateVariableName(connectionPoint.Name, string.Empty);
        if (maybeNameIssue.HasValue)
            return maybeNameIssue;

        // InOut points also carry separate in and out variable names, read from the point's
        // properties, and both must be valid names.
        if (connectionPoint.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
        {
            var maybeInIssue = ValidationHelper.ValidateVariableName(
                connectionPoint.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn),
                string.Empty);
            if (maybeInIssue.HasValue)
                return maybeInIssue;

            var maybeOutIssue = ValidationHelper.ValidateVariableName(
                connectionPoint.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut),
                string.Empty);
            if (maybeOutIssue.HasValue)
                return maybeOutIssue;
        }

        // A derived data type is only usable with a derived type name, so null or empty fails
        // here.
        if (connectionPoint.DataType == Model.Types.FunctionConnectionDataTypes.derived &&
            string.IsNullOrEmpty(connectionPoint.DataTypeNameDerived))
            return Issue.Error(WellKnownProjectIssueIds.IssueConnectionPointDerivedMustHaveDerivedName,
                $"If Plc Type 'derived' is selected, the derived name also must be set. '{connectionPoint.Name}'");

        return Maybe.Nothing<Issue>();
    }

    internal static List<ProjectValidationIssue> Validate(FunctionInstanceCollectionDto functionInstanceCollection,
        List<FunctionTemplateDto> functionReferences,
        Dictionary<ParameterId, ParameterDto> scopedParameter)
    {
        // ToDictionary throws if two templates share an Id.
        var functions = functionReferences.ToDictionary(r => r.Id);
        var issues = new List<ProjectValidationIssue>();
        foreach (var i in functionInstanceCollection.Instances)
        {
            var maybeIssue = ValidateInstance(i, functionReferences);
            if (maybeIssue.HasValue)
                issues.Add(IssueConverter.Convert(functionInstanceCollection.Id, i, maybeIssue.Value));

            // An instance whose template id is not among the given templates gets a
            // missing-reference issue. The continue skips the link check, which needs the
            // template.
            if (!functions.ContainsKey(i.TemplateId))
            {
                var issue = Issue.Error(WellKnownProjectIssueIds.IssueFunctionInstanceNotReferenced,
                    $"Function Instance has no project reference. '{i.Name}'");
                issues.Add(IssueConverter.Convert(functionInstanceCollection.Id, i, issue));
                continue;
            }

            var functionTemplate = functions[i.TemplateId];
            var maybeLinkIssue = ValidateLinks(i, scopedParameter, functionTemplate);
            if (maybeLinkIssue.HasValue)
                issues.Add(IssueConverter.Convert(functionInstanceCollection.Id, i, maybeLinkIssue.Value));
        }

        return issues;
    }

    private static Maybe<Issue> ValidateLinks(FunctionInstanceDto instance,
        Dictionary<ParameterId, ParameterDto> scopedParameter, FunctionTemplateDto funcTemplate)
    {
        // Mappings and template points are keyed by connection point id. ToDictionary throws on
        // duplicate ids in either list.
        var mappings = instance.Mappings.ToDictionary(m => m.ConnectionPointId);
        var connectionPoints = funcTemplate.ConnectionPoints.ToDictionary(cp => cp.Id);
        foreach (var link in instance.ConnectionPointLinks)
        {
            // Links with no mapping for their connection point are skipped. A mapping exists only
            // to give the error messages a name.
            if (mappings.ContainsKey(link.ConnectionPointId))
            {
                var m = mappings[link.ConnectionPointId];
                // The link target's Guid is read as a parameter id and must exist among the scoped
                // parameters passed in.
                var parameterId = new ParameterId(link.LinkTarget.Guid);
                if (!scopedParameter.ContainsKey(parameterId))
                    return Issue.Error(WellKnownProjectIssueIds.IssueFunctionInstanceMappedParameterDoesNotExist,
                        $"Linked parameter does not exist. '{instance.Name}' ({m.Name})");
                var parameter = scopedParameter[parameterId];

                // The parameter is looked up before the connection point, so a link missing both
                // reports the parameter first.
                if (!connectionPoints.ContainsKey(link.ConnectionPointId))
                    return Issue.Error(WellKnownProjectIssueIds.IssueFunctionInstanceConnectionPointDoesNotExist,
                        $"Function Instance connection does not exist. '{instance.Name}' ({m.Name})");

                var cp = connectionPoints[link.ConnectionPointId];
                var type = cp.DataType;
                var cpType = cp.Get<Model.Types.ParameterType>(WellKnownFunctionConnectionPointPropertyKeys
                    .ParameterType);
                // The point's data type is passed through FunctionTypeMapper.Map before being
                // compared with the parameter's PlcOpen type. The parameter type is compared with
                // the ParameterType stored in the point's properties.
                if (parameter.PlcOpenType != FunctionTypeMapper.Map(type))
                    return Issue.Error(WellKnownProjectIssueIds.IssueFunctionInstanceLinkedParameterIsNotFromSamePlcType,
                        "Function Instance parameter and linked parameter are not from same PLC type.");
                if (parameter.Type != cpType)
                    return Issue.Error(
                        WellKnownProjectIssueIds.IssueFunctionInstanceLinkedParameterIsNotFromSameParameterType,
                        "Function Instance parameter and linked parameter are not from same Parameter type.");
            }
        }

        return Maybe.Nothing<Issue>();
    }

    private static Maybe<Issue> ValidateInstance(FunctionInstanceDto instance,
        List<FunctionTemplateDto> functionReferences)
    {
        // Only the name is checked per instance here. Template and link checks are done by the
        // caller.
        var maybeNameIssue = ValidationHelper.ValidateVariableName(instance.Name, string.Empty);
        if (maybeNameIssue.HasValue)
            return maybeNameIssue;

        return Maybe.Nothing<Issue>();
    }
}
