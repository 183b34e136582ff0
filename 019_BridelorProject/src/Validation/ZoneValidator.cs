/*
 * Checks a zone collection against its operands, the parameters in scope, the project variables
 * and the Function Lite templates, and gathers the problems it finds as project validation issues.
 * The entry method first builds a lookup of zones by id. It then runs one operand check for the
 * whole collection, followed by two checks on each zone, and wraps every Issue it gets together
 * with the collection through IssueConverter. Each check returns as soon as one test fails, so the
 * order of the tests decides which problem is reported. For operands, Function Lite rules come
 * first, then pair-check rules, then the rules for output zones.
 */
using System.Data.Common;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.Extensions;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Shared.Types.IssueHandling;
using Bridelor.Project.Helper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.Project.Validation;

/// <summary>
/// Responsible for validating zone data.
/// </summary>
public static class ZoneValidator
{
    /// <summary>
    /// Returns at most one operand issue plus at most two issues per zone. For example, three zones
    /// can give up to 1 + 3 × 2 = 7 entries. An empty list means nothing was found.
    /// </summary>
    internal static List<ProjectValidationIssue> Validate(
        ZoneCollectionDto collection, 
        ZoneOperandCollectionDto zoneOperandCollectionDto, 
        Dictionary<ParameterId, ParameterDto> scopedParameter,
        List<ProjectVariableDescription> projectVariables,
        List<FunctionTemplateDto> functionLiteReferences)
    {
        // ToDictionary throws on duplicate zone ids, so a duplicate ends validation with an
        // exception rather than an issue. This lookup also lets the later checks resolve zone ids
        // referenced by operands, decision paths and mappings.
        var zoneLookup = collection.Zones.ToDictionary(z => z.Id);

        var issues = new List<ProjectValidationIssue>();
        
        // This gives only the first operand problem found in the whole collection, not one problem
        // per operand.
        var issuesZoneOperands = ValidateOperands(zoneLookup, zoneOperandCollectionDto, scopedParameter, functionLiteReferences);
        if (issuesZoneOperands.HasValue)
        {
            issues.Add(IssueConverter.Convert(collection, issuesZoneOperands.Value));
        }

        foreach (var zone in collection.Zones)
        {
            // Both per-zone checks run for every zone, so a single zone can report a naming
            // problem and a mapping problem at the same time.
            var issueValidateZone = Validate(zone, scopedParameter);
            if (issueValidateZone.HasValue)
            {
                issues.Add(IssueConverter.Convert(collection, issueValidateZone.Value));
            }

            issueValidateZone = Validate(zone, zoneLookup, scopedParameter, projectVariables);
            if (issueValidateZone.HasValue)
            {
                issues.Add(IssueConverter.Convert(collection, issueValidateZone.Value));
            }
        }
        
        return issues;
    }
    
    /// <summary>
    /// Runs three stages in a fixed order and returns the first Issue found. Later stages are not
    /// reached once an earlier stage reports a problem.
    /// </summary>
    private static Maybe<Issue> ValidateOperands(
        Dictionary<ZoneId, ZoneDto> zoneLookup, 
        ZoneOperandCollectionDto zoneOperandCollectionDto,
        Dictionary<ParameterId, ParameterDto> scopedParameter,
        List<FunctionTemplateDto> functionLiteReferences)
    {
        // first check interlock validation
        var interlockValidation = ValidateFunctionLiteZones(zoneLookup, zoneOperandCollectionDto, scopedParameter, functionLiteReferences);
        if (interlockValidation.HasValue)
        {
            return interlockValidation;
        }

        // next check pair check operands
        var validatePairCheck = ValidatePairCheck(zoneLookup, zoneOperandCollectionDto);
        if (validatePairCheck.HasValue)
        {
            return validatePairCheck;
        }

        // next check general operands
        foreach (var zoneOperand in zoneOperandCollectionDto.Operands)
        {
            // The indexer throws if an operand names a zone id that is not in the collection; no
            // issue is produced in that case.
            var zone = zoneLookup[zoneOperand.ZoneId];
            // Output zones may not carry Interlock, Jump or Cancel operands. The first offending
            // operand in collection order is the one reported.
            if (zone.ZoneType == ZoneType.Out && zoneOperand.OperandValue == OperandValues.Interlock) // Interlock (I)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueOperandInterlockNotAllowedForOutputZone, "Operand Interlock (I) is not allowed for output zone. (" + zone.Name + ")");
            }
            
            if (zone.ZoneType == ZoneType.Out && zoneOperand.OperandValue == OperandValues.Jump) // Jump (J)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueOperandJumpNotAllowedForOutputZone, "Operand Jump (J) is not allowed for output zone. (" + zone.Name + ")");
            }
            
            if (zone.ZoneType == ZoneType.Out && zoneOperand.OperandValue == OperandValues.Cancel) // Cancel (C) 
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueOperandCancelNotAllowedForOutputZone, "Operand Cancel (C) is not allowed for output zone. (" + zone.Name + ")");
            }
        }

        return Maybe.Nothing<Issue>();
    }

    /// <summary>
    /// For each zone that has Function Lite instances, only the first instance is checked. The
    /// checks are that its template exists, that each mapped parameter exists and has the PLC type
    /// of the matching connection point, and that the zone's S operand is the only S operand in its
    /// step.
    /// </summary>
    private static Maybe<Issue> ValidateFunctionLiteZones(
        Dictionary<ZoneId, ZoneDto> zoneLookup,
        ZoneOperandCollectionDto zoneOperandCollectionDto,
        Dictionary<ParameterId, ParameterDto> scopedParameter,
        List<FunctionTemplateDto> functionLiteReferences)
    {
        // A set of the template ids, so the existence test for each zone is a hash lookup.
        var functionLiteTemplateIds = functionLiteReferences.Select(f => f.Id).ToHashSet();
        
        // Check Function and Mapping for Function definition
        foreach (var zone in zoneLookup)
        {
            var zoneDto = zone.Value;
            if (zoneDto.SpecificInfo.FunctionsLite.Any())
            {
                var firstFunctionLiteInstance = zoneDto.SpecificInfo.FunctionsLite.First();
                if (!functionLiteTemplateIds.Contains(firstFunctionLiteInstance.TemplateId))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueFunctionLiteDefinitionNotExist, "Function Lite definition is missing or deleted for Zone " + zoneDto.Name + ".");
                }
                
                // This lookup always finds a template here, because the id was just confirmed to
                // be in the set built from this same list.
                var reference = functionLiteReferences.FirstOrDefault(f => f.Id == firstFunctionLiteInstance.TemplateId);
                foreach (var mapping in firstFunctionLiteInstance.Mappings)
                {
                    if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.Parameter)
                    {
                        // The mapping item's Guid is reused as a parameter id. This is how a
                        // Parameter-type mapping refers to a scoped parameter.
                        var parameterId = new ParameterId(mapping.MappingItemId.Guid);
                        if (!scopedParameter.ContainsKey(parameterId))
                        {
                            return
                                Issue.Error(WellKnownProjectIssueIds.IssueParameterNotExist, "Cannot find mapped Parameter argument for Function Lite in Zone " + zoneDto.Name + ".");
                        }
                        else
                        {
                            var argParameter = scopedParameter[parameterId];
                            // The connection point with the mapping's id gives the data type that
                            // the mapped parameter has to match, after FunctionTypeMapper converts
                            // it to a PLC type.
                            var referenceConnectionPoint = reference!.ConnectionPoints.FirstOrDefault(cp => cp.Id == mapping.ConnectionPointId);
                            var plcOpenTypeReference = FunctionTypeMapper.Map(referenceConnectionPoint!.DataType);
                            if (argParameter.PlcOpenType != plcOpenTypeReference)
                            {
                                return
                                    Issue.Error(WellKnownProjectIssueIds.IssueParameterIsNotSamePlcTypeAsFunctionLite,
                                        $"Cannot convert type '{argParameter.PlcOpenType}' to type '{plcOpenTypeReference}' for Function Lite in Zone '{zoneDto.Name}'.");
                            }
                        }
                    }                
                }
                
                // Check only one S operand per step inf function lite is used for the zone.
                var stepId = new StepId(Guid.Empty);
                // Keeps the step of the last SeCheck operand for this zone. If the zone has S
                // operands in steps A and B, only step B is tested below.
                foreach (var zoneOperand in zoneOperandCollectionDto.Operands)
                {
                    if (zoneOperand.ZoneId.Equals(zoneDto.Id) && zoneOperand.OperandValue == OperandValues.SeCheck)
                    {
                        stepId = zoneOperand.StepId;
                    }
                }
                
                // An empty Guid means the zone has no S operand, and the test is skipped.
                // Otherwise the count covers S operands of all zones in that step. For example,
                // this zone's S in step 5 plus another zone's S in step 5 gives a count of 2,
                // which is an error.
                if (!stepId.Guid.IsEmpty() && zoneOperandCollectionDto.Operands.Where(op => op.OperandValue == OperandValues.SeCheck && op.StepId.Equals(stepId)).Count() > 1)
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueOperandSeqCheckMustStandAloneInStepInCaseOfFunctionLiteZone,"Only One Operand (S) is allowed in Step when Function lite is used in zone. (" + zoneDto.Name + ")");
                }
            }
        }

        return Maybe.Nothing<Issue>();
    }

    private static Maybe<Issue> ValidatePairCheck(Dictionary<ZoneId, ZoneDto> zoneLookup, ZoneOperandCollectionDto zoneOperandCollectionDto)
    {
        var pairCheckZones = new HashSet<ZoneId>();
        // A zone has a single group number, so it ends up in exactly one of these sets.
        var pairCheckGroups = new Dictionary<int, HashSet<ZoneId>>();
        
        // if there are other zones with same group:
        foreach (var zonePair in zoneLookup)
        {
            var zone = zonePair.Value;
            if (zone.PairCheck)
            {
                var group = zone.PairCheckGroup;
                if (!pairCheckGroups.ContainsKey(group))
                {
                    pairCheckGroups.Add(group, new HashSet<ZoneId>());
                }
                pairCheckGroups[group].Add(zone.Id);
                pairCheckZones.Add(zone.Id);
            }
        }
              
        // For each step, records the pair-check zones already counted, so that repeated operands
        // of one zone in one step are handled only once.
        var pairZonesWithSAndIOperand = new Dictionary<StepId, HashSet<ZoneId>>();
        var violations = new Dictionary<StepId, HashSet<int>>();

        foreach (var zoneOperand in zoneOperandCollectionDto.Operands)
        {
            if (pairCheckZones.Contains(zoneOperand.ZoneId))
            {
                // Only these four operand values count toward the one-per-group rule; other
                // operands on pair-checked zones are ignored.
                if (zoneOperand.OperandValue == OperandValues.SeCheck || zoneOperand.OperandValue == OperandValues.SeCheckInv || zoneOperand.OperandValue == OperandValues.Interlock || zoneOperand.OperandValue == OperandValues.InterlockInv)
                {
                    var stepId = zoneOperand.StepId;
                    if (!pairZonesWithSAndIOperand.ContainsKey(stepId))
                    {
                        pairZonesWithSAndIOperand.Add(stepId, new HashSet<ZoneId>());
                    }

                    if (!pairZonesWithSAndIOperand[stepId].Contains(zoneOperand.ZoneId))
                    {
                        pairZonesWithSAndIOperand[stepId].Add(zoneOperand.ZoneId);

                        foreach (var potentialGroup in pairCheckGroups)
                        {
                            if (potentialGroup.Value.Contains(zoneOperand.ZoneId))
                            {
                                if (!violations.ContainsKey(zoneOperand.StepId))
                                {
                                    violations.Add(zoneOperand.StepId, new HashSet<int>());
                                }
                                if (violations[zoneOperand.StepId].Contains(potentialGroup.Key))
                                {
                                    // The message names every zone of the group, not only the two
                                    // that clash. Each name is wrapped in colons inside
                                    // parentheses, such as (:A::B:).
                                    var messageSB = new System.Text.StringBuilder(); 
                                    messageSB.Append("(");
                                    foreach (var id in potentialGroup.Value)
                                    {
                                        var zone = zoneLookup[id];
                                        messageSB.Append($":{zone.Name}:");
                                    }
                                    messageSB.Append(")");
                                    return
                                        Issue.Error(WellKnownProjectIssueIds.IssueOnlyOneOperandIsAllowedInPairCheckPerStep,
                                            $"Only One Operand (S, I) is allowed for pair checked zones in the same step. {messageSB}");
                                }
                                else
                                {
                                    violations[zoneOperand.StepId].Add(potentialGroup.Key);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        return Maybe.Nothing<Issue>();
    }


    /// <summary>
    /// Checks that the zone name, and the virtual input and output when they are set, are valid
    /// variable names. The first failure is returned. The zone name is checked with an empty
    /// context string, and the other two with the zone name as context.
    /// </summary>
    internal static Maybe<Issue> Validate(ZoneDto dto, Dictionary<ParameterId, ParameterDto> scopedParameter)
    {
        var zoneNameResult = ValidationHelper.ValidateVariableName(dto.Name, "");
        if (zoneNameResult.HasValue)
        {
            return zoneNameResult;
        }
        
        // Both this check and the next one assume SpecificInfo is non-null and dereference it
        // without a check.
        var zoneSpecificInfo = dto.SpecificInfo!;
        if (!string.IsNullOrEmpty(zoneSpecificInfo.VirtualInput))
        {
            var input = ValidationHelper.ValidateVariableName(zoneSpecificInfo.VirtualInput!, "Zone = " + dto.Name);
            if (input.HasValue)
            {
                return input;
            }
        }

        if (!string.IsNullOrEmpty(zoneSpecificInfo.VirtualOutput))
        {
            var output = ValidationHelper.ValidateVariableName(zoneSpecificInfo.VirtualOutput!, "Zone = " + dto.Name);
            if (output.HasValue)
            {
                return output;
            }
        }
        
        return Maybe.Nothing<Issue>();
    }
    /// <summary>
    /// Checks input and output parameter mappings, the choice of analog function, and the
    /// decision-path target, returning the first failure. Only when all of these pass does the
    /// result come from ValidateZoneMapping.
    /// </summary>
    private static Maybe<Issue> Validate(ZoneDto zone, Dictionary<ZoneId, ZoneDto> zoneLookup, Dictionary<ParameterId, ParameterDto> scopedParameter, List<ProjectVariableDescription> projectVariables)
    {
        var errorSuffix = "[Zone = " + zone.Name + "]";

        var zoneSpecificInfo = zone.SpecificInfo!;
        if (zoneSpecificInfo.InputMode == ZoneSignalMode.AnalogParameter)
        {
            // Analog Input Parameter
            if (!scopedParameter.ContainsKey(zoneSpecificInfo.InputAnalogSetpointParameter))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotMapped, "Analog Input Parameter not mapped. " + errorSuffix);
            }
        }

        // This test comes before the mapping test below. A Parameter-mode zone with no function
        // and an unmapped input therefore reports the function problem.
        if (zoneSpecificInfo.InputMode == ZoneSignalMode.Parameter && zoneSpecificInfo.InputAnalogFunction == AnalogFunction.None)
        {
            return Issue.Error(WellKnownProjectIssueIds.IssueNoValidFunctionSelectedForZone, $"{AnalogFunction.None} not allowed. {errorSuffix}");
        }

        if (zoneSpecificInfo.InputMode == ZoneSignalMode.Parameter && !scopedParameter.ContainsKey(zoneSpecificInfo.InputParameter))
        {
            return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotMapped, "Input Parameter not mapped. " + errorSuffix);
        }
        
        if (zoneSpecificInfo.OutputMode == ZoneSignalMode.AnalogParameter)
        {
            if (!scopedParameter.ContainsKey(zoneSpecificInfo.OutputAnalogSetpointParameter))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotMapped, "Output Parameter not mapped. " + errorSuffix);
            }
        }

        // The Window function needs both a lower-limit and an upper-limit parameter in scope. A
        // missing one of either gives the same issue.
        if (zoneSpecificInfo.InputMode == ZoneSignalMode.AnalogParameter &&
            zoneSpecificInfo.InputAnalogFunction == AnalogFunction.Window)
        {
            if (!scopedParameter.ContainsKey(zoneSpecificInfo.WindowParameterLowerLimit) ||
                !scopedParameter.ContainsKey(zoneSpecificInfo.WindowParameterUpperLimit))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueParameterNotMapped, "A Window Parameter is not mapped. " + errorSuffix);
            }
        }
        
        // Reached only if the earlier parameter tests passed. The AnalogParameter-with-no-function
        // rule applies only to zones of type Undefined or InOut.
        if (zoneSpecificInfo.ZoneType == ZoneType.Undefined ||
            zoneSpecificInfo.ZoneType == ZoneType.InOut)
        {
            if (zoneSpecificInfo.InputMode == ZoneSignalMode.AnalogParameter &&
                zoneSpecificInfo.InputAnalogFunction == AnalogFunction.None)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueNoValidFunctionSelectedForZone, "The selected Function is not allowed for Analog Parameter. " + errorSuffix);
            }
        }                
        
        // if zone is a decision path connected to another zone, at least one zone needs to be selected:
        if (zone.SystemZoneType == SystemZoneType.Undefined ||
            zone.SystemZoneType == SystemZoneType.DecisionPath2)
        {
            // An Undefined system zone type is also checked here, so such a zone needs decision
            // criteria as well. With Undefined criteria it always fails.
            if (zone.SpecificInfo.DecisionCriteria == DecisionCriteria.Undefined)
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueDecisionPathMustBeConnected, "Decision path must be connected. " + errorSuffix);
            }

            if (zone.SpecificInfo.DecisionCriteria == DecisionCriteria.Zone)
            {
                // A zone target fails if its id is empty or if no zone in this collection has that
                // id.
                if (zone.SpecificInfo.DecisionPathZone.Guid.IsEmpty() || !zoneLookup.ContainsKey(zone.SpecificInfo.DecisionPathZone))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueDecisionPathMustBeConnected, "Decision path must be connected to zone. " + errorSuffix);
                }
            }    
            
            if (zone.SpecificInfo.DecisionCriteria == DecisionCriteria.Parameter)
            {
                if (zone.SpecificInfo.DecisionPathParameter.Guid.IsEmpty() || !scopedParameter.ContainsKey(zone.SpecificInfo.DecisionPathParameter))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueDecisionPathMustBeConnected, "Decision path must be connected to parameter. " + errorSuffix);
                }
            }    
            
            if (zone.SpecificInfo.DecisionCriteria == DecisionCriteria.Variable)
            {
                // The target variable is found by comparing its id with each project variable's
                // SourceId; an empty id fails at once.
                if (zone.SpecificInfo.DecisionVariableId.IsEmpty() || !projectVariables.Any(v => v.SourceId.Equals(zone.SpecificInfo.DecisionVariableId)))
                {
                    return Issue.Error(WellKnownProjectIssueIds.IssueDecisionPathMustBeConnected, "Decision path must be connected to a project variable. " + errorSuffix);
                }
            }             
        }
    
        // The zone-mapping result becomes this method's result, so at most one of the two checks
        // reports an issue for the zone.
        return ValidateZoneMapping(zone, zoneLookup);
    }
    
    /// <summary>
    /// Zones that pair with another zone (repeater reset, memory set or reset, inverted input) must
    /// point at an existing zone in this collection.
    /// </summary>
    private static Maybe<Issue> ValidateZoneMapping(ZoneDto zone, Dictionary<ZoneId, ZoneDto> zoneLookup)
    {
        var errorSuffix = "[Zone = " + zone.Name + "]";

        var zoneSpecificInfo = zone.SpecificInfo!;
        if (zone.SystemZoneType == SystemZoneType.RepeaterReset ||
            zone.ZoneType == ZoneType.MemorySet ||
            zone.ZoneType == ZoneType.MemoryReset ||
            zone.ZoneType == ZoneType.InputInverted)
        {
            // An empty id and an id missing from the lookup give the same issue.
            if (zoneSpecificInfo.ZoneMapped.Guid.IsEmpty() || !zoneLookup.ContainsKey(zoneSpecificInfo.ZoneMapped))
            {
                return Issue.Error(WellKnownProjectIssueIds.IssueZoneHasNoMappedZone, "Zone has no connected Zone. Please delete the Zone and the connected Zone and create it again. " + errorSuffix);
            }
        }
        
        return Maybe.Nothing<Issue>();
    }

}
