using System.Xml;
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace GarreZa.Driver.DriverEditor.Model.Mapping;

/// <summary>
/// Mapper for converting PLCopen XML FBs into Bridelor driver templates, the reverse of
/// <see cref="BridelorDriverTemplateToPlcOpenMapper"/>. The kind of each connection point is read from
/// the variable's section and its annotations, the point's settings from the annotations.
/// </summary>
internal static class PlcOpenToBridelorDriverTemplateMapper
{
    private const string GlobalInterfaceName = "stGlobalIf";
    private const string HardwareZoneInterfaceName = "stHwzIf";
    private const string SequenceInterfaceName = "stSeqIf";

    /// <summary>
    /// Load a PLCopen pou and convert it into the template of a Bridelor driver.
    /// </summary>
    /// <param name="pou">The PLCopen pou of the driver.</param>
    /// <returns>Template of a Bridelor driver.</returns>
    public static FunctionTemplateDto Map(projectTypesPou pou)
    {
        var connectionPoints = new List<FunctionConnectionPointDefinitionDto>();
        // The two variables of a zone in-out point share its zone name and become one point.
        var inOutPoints = new Dictionary<string, FunctionConnectionPointDefinitionDto>();
        bool useGlobalIf = false, useHwzIf = false, useSequenceIf = false;

        foreach (varList varList in pou.@interface?.Items ?? [])
        {
            foreach (var variable in varList.variable ?? [])
            {
                var annotations = FunctionAnnotationParser.ParseAttributeStrings(variable);
                if (varList is projectTypesPouInterfaceInputVars && annotations.Count == 0)
                {
                    var isInterface = true;
                    switch (variable.name)
                    {
                        case GlobalInterfaceName: useGlobalIf = true; break;
                        case HardwareZoneInterfaceName: useHwzIf = true; break;
                        case SequenceInterfaceName: useSequenceIf = true; break;
                        default: isInterface = false; break;
                    }

                    if (isInterface)
                        continue;
                }

                var type = GetConnectionPointType(varList, annotations);
                if (type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
                {
                    var zoneName = annotations.ParseValue(SupportedFunctionAnnotations.ZoneName) ?? variable.name;
                    if (inOutPoints.TryGetValue(zoneName, out var inOutPoint))
                    {
                        SetVariableNames(inOutPoint, annotations);
                        continue;
                    }

                    inOutPoint = Map(zoneName, variable, annotations, type);
                    inOutPoints.Add(zoneName, inOutPoint);
                    connectionPoints.Add(inOutPoint);
                    continue;
                }

                connectionPoints.Add(Map(variable.name, variable, annotations, type));
            }
        }

        return new FunctionTemplateDto(pou.name)
        {
            SourceCode = (pou.body?.FirstOrDefault()?.Item as XmlElement)?.InnerText ?? string.Empty,
            UseGlobalIf = useGlobalIf,
            UseHwzIf = useHwzIf,
            UseSequenceIf = useSequenceIf,
            ConnectionPoints = connectionPoints,
        };
    }

    /// <summary>
    /// In-out variables are external IOs and local variables stay local. An input is a parameter, a
    /// zone in-out or else a function input (fed by a zone output); an output is a CMZ, a parameter,
    /// a zone in-out or else a function output (feeding a zone input).
    /// </summary>
    private static FunctionConnectionPointTypeId GetConnectionPointType(varList varList, Dictionary<string, string> annotations)
    {
        var isParameter = annotations.ParseValue(SupportedFunctionAnnotations.Parameter, false);
        var isZoneInOut = FunctionAnnotationHelper.IsZoneInOut(annotations);

        return varList switch
        {
            projectTypesPouInterfaceInOutVars => WellKnownFunctionConnectionPointTypeId.ExternalIo,
            projectTypesPouInterfaceLocalVars => WellKnownFunctionConnectionPointTypeId.Local,
            projectTypesPouInterfaceInputVars when isParameter => WellKnownFunctionConnectionPointTypeId.Parameter,
            projectTypesPouInterfaceInputVars when isZoneInOut => WellKnownFunctionConnectionPointTypeId.InOut,
            projectTypesPouInterfaceInputVars => WellKnownFunctionConnectionPointTypeId.In,
            _ when FunctionAnnotationHelper.IsCmz(annotations) => WellKnownFunctionConnectionPointTypeId.Cmz,
            _ when isParameter => WellKnownFunctionConnectionPointTypeId.Parameter,
            _ when isZoneInOut => WellKnownFunctionConnectionPointTypeId.InOut,
            _ => WellKnownFunctionConnectionPointTypeId.Out,
        };
    }

    private static FunctionConnectionPointDefinitionDto Map(string name, varListPlainVariable variable,
        Dictionary<string, string> annotations, FunctionConnectionPointTypeId type)
    {
        var connectionPoint = new FunctionConnectionPointDefinitionDto(name)
        {
            Type = type,
            DataType = GetDataType(variable.type),
            DataTypeNameDerived = (variable.type?.Item as dataTypeDerived)?.name ?? string.Empty,
        };

        var properties = FunctionTemplateAnnotationMapper.Map(annotations, type);
        connectionPoint = DriverConnectionPointHelper.MergePropertiesToConnectionPoint(connectionPoint, properties);
        if (type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
        {
            SetVariableNames(connectionPoint, annotations);
        }

        return connectionPoint;
    }

    /// <summary>
    /// A zone in-out point keeps the names of its input and its output variable.
    /// </summary>
    private static void SetVariableNames(FunctionConnectionPointDefinitionDto connectionPoint, Dictionary<string, string> annotations)
    {
        var variableNameIn = annotations.ParseValue(SupportedFunctionAnnotations.VariableNameIn);
        var variableNameOut = annotations.ParseValue(SupportedFunctionAnnotations.VariableNameOut);
        if (!string.IsNullOrEmpty(variableNameIn))
            connectionPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn, variableNameIn);
        if (!string.IsNullOrEmpty(variableNameOut))
            connectionPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut, variableNameOut);
    }

    /// <summary>
    /// The PLCopen element names match the names of the connection data types; a type without a
    /// counterpart gives NONE.
    /// </summary>
    private static FunctionConnectionDataTypes GetDataType(dataType type)
    {
        if (type is null)
            return FunctionConnectionDataTypes.NONE;

        return Enum.TryParse<FunctionConnectionDataTypes>(type.ItemElementName.ToString(), out var dataType)
            ? dataType
            : FunctionConnectionDataTypes.NONE;
    }
}
