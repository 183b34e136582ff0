/*
 * Builds the stored definition of a driver connection point from values edited on a property page.
 * The public entry point first makes a fresh DTO that carries the source point's identity and type
 * data. It then tests the property set against seven editor classes in a fixed order and passes
 * the fresh DTO to the private overload for the first class that matches. Each overload writes its
 * class's values onto that DTO through Set, keyed by well-known property keys, and returns the
 * same DTO.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Pages.Properties.Model;

namespace GarreZa.Driver.DriverEditor.Model;

internal static class DriverConnectionPointHelper
{
    /// <summary>
    /// Returns a new DTO rather than the argument, so the caller's connPoint object itself is not
    /// the one the Set calls write to. The type tests bind pattern variables of the derived static
    /// type, so each call resolves at compile time to the matching private overload. If a
    /// PropertySetDefinition-typed value were passed instead, overload resolution would pick this
    /// public method again and recurse without end.
    /// </summary>
    public static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, PropertySetDefinition properties)
    {
        // The copy is made before the type tests, so every path below, including the fall-through,
        // returns a DTO that already holds the copied identity and type data.
        var newCP = CreateNewWithMappedDefaultData(connPoint);

        // The order of these tests decides which overload runs if an object satisfies more than
        // one of them. A C# 'is' pattern is false for null, so a null property set skips every
        // branch.
        if (properties is DriverConnectionPointPropertiesIn inProps)
        {
            return MergePropertiesToConnectionPoint(newCP, inProps);
        }

        if (properties is DriverConnectionPointPropertiesOut outProps)
        {
            return MergePropertiesToConnectionPoint(newCP, outProps);
        }

        if (properties is DriverConnectionPointPropertiesInOut inOutProps)
        {
            return MergePropertiesToConnectionPoint(newCP, inOutProps);
        }

        if (properties is DriverConnectionPointPropertiesCmz cmzProps)
        {
            return MergePropertiesToConnectionPoint(newCP, cmzProps);
        }

        if (properties is DriverConnectionPointPropertiesParameter parameterProps)
        {
            return MergePropertiesToConnectionPoint(newCP, parameterProps);
        }

        if (properties is DriverConnectionPointPropertiesExternalIo externalIoProps)
        {
            return MergePropertiesToConnectionPoint(newCP, externalIoProps);
        }

        if (properties is DriverConnectionPointPropertiesLocal localProps)
        {
            return MergePropertiesToConnectionPoint(newCP, localProps);
        }

        // Reached for null or for any property set that is none of the seven classes. The result
        // then holds only what CreateNewWithMappedDefaultData copied.
        return newCP;
    }

    /// <summary>
    /// Maps the In editor's values one by one onto property keys, then writes Description and Group
    /// last, as every overload except ExternalIo and Local does. A value left unchanged in the
    /// editor is still written, because each field is passed to Set unconditionally.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesIn inProperties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, inProperties.AnalogParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, inProperties.AnalogFunction);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogValue, inProperties.AnalogValue);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.CloneToInverted, inProperties.CloneToInverted);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HardwareInput, inProperties.HardwareInput);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, inProperties.HmiDisplayText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, inProperties.InputDelay);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, inProperties.InputDescription);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputInverted, inProperties.InputInverted);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputMode, inProperties.InputMode);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.PairCheck, inProperties.PairCheck);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup, inProperties.PairCheckGroup);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, inProperties.RelatedParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneGroupName, inProperties.ZoneGroupName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, inProperties.ZoneName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, inProperties.ZoneType);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Interface, inProperties.ZoneType);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, inProperties.Description);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, inProperties.Group);

        return connPoint;
    }

    /// <summary>
    /// Covers the output side: hardware output, HMI button and output group keys, without the input
    /// keys (delay, inversion, pair check) that the In overload writes.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesOut outProperties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, outProperties.AnalogParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogValue, outProperties.AnalogValue);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HardwareOutput, outProperties.HardwareOutput);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiButton, outProperties.HmiButton);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText, outProperties.HmiButtonText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, outProperties.HmiDisplayText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription, outProperties.OutputDescription);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputGroupName, outProperties.OutputGroupName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputMode, outProperties.OutputMode);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, outProperties.RelatedParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneGroupName, outProperties.ZoneGroupName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, outProperties.ZoneName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, outProperties.ZoneType);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, outProperties.Description);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, outProperties.Group);

        return connPoint;
    }

    /// <summary>
    /// Writes the union of the In and Out key sets plus KeepAlive, which neither single-direction
    /// overload sets. For example, HardwareInput and HardwareOutput both come from this one
    /// property set.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesInOut inOutProperties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, inOutProperties.AnalogParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, inOutProperties.AnalogFunction);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AnalogValue, inOutProperties.AnalogValue);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.CloneToInverted, inOutProperties.CloneToInverted);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HardwareInput, inOutProperties.HardwareInput);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HardwareOutput, inOutProperties.HardwareOutput);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiButton, inOutProperties.HmiButton);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText, inOutProperties.HmiButtonText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, inOutProperties.HmiDisplayText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, inOutProperties.InputDelay);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, inOutProperties.InputDescription);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputInverted, inOutProperties.InputInverted);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InputMode, inOutProperties.InputMode);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.KeepAlive, inOutProperties.KeepAlive);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription, inOutProperties.OutputDescription);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputGroupName, inOutProperties.OutputGroupName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.OutputMode, inOutProperties.OutputMode);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.PairCheck, inOutProperties.PairCheck);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup, inOutProperties.PairCheckGroup);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, inOutProperties.ZoneName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneGroupName, inOutProperties.ZoneGroupName);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, inOutProperties.ZoneType);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, inOutProperties.RelatedParameter);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, inOutProperties.Description);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, inOutProperties.Group);

        return connPoint;
    }

    /// <summary>
    /// Writes the seven Cmz-specific values followed by Description and Group, so all nine public
    /// properties of DriverConnectionPointPropertiesCmz reach the DTO.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesCmz cmzProperties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.AutoReset, cmzProperties.AutoReset);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Cmz, cmzProperties.Cmz);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.DeclarationAsInput, cmzProperties.DeclarationAsInput);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.DisableAuto, cmzProperties.DisableAuto);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ErrorDelay, cmzProperties.ErrorDelay);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, cmzProperties.HmiDisplayText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Inverted, cmzProperties.Inverted);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, cmzProperties.Description);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, cmzProperties.Group);

        return connPoint;
    }

    /// <summary>
    /// Several editor names differ from their keys here: Unit is stored under ParameterUnit,
    /// Disable under ParameterDisable and Hide under ParameterHide. Renaming either side requires
    /// this mapping to change with it.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesParameter parameterProperties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ButtonMode, parameterProperties.ButtonMode);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.DecimalDigits, parameterProperties.DecimalDigits);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, parameterProperties.HmiDisplayText);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.LimitMax, parameterProperties.LimitMax);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.LimitMin, parameterProperties.LimitMin);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit, parameterProperties.Unit);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Parameter, parameterProperties.Parameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterType, parameterProperties.ParameterType);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, parameterProperties.RelatedParameter);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Section, parameterProperties.Section);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.InitialValue, parameterProperties.InitialValue);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable, parameterProperties.Disable);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide, parameterProperties.Hide);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, parameterProperties.Description);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Group, parameterProperties.Group);

        return connPoint;
    }

    /// <summary>
    /// Writes nothing, so a Local connection point comes back with only the data copied by
    /// CreateNewWithMappedDefaultData.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesLocal properties)
    {

        return connPoint;
    }

    /// <summary>
    /// Writes only Hardware, Persistent and Description. No Group key is set, because this property
    /// set has no Group value.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto MergePropertiesToConnectionPoint(FunctionConnectionPointDefinitionDto connPoint, DriverConnectionPointPropertiesExternalIo properties)
    {
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Hardware, properties.Hardware);
        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Persistent, properties.Persistent);

        connPoint.Set(WellKnownFunctionConnectionPointPropertyKeys.Description, properties.Description);

        return connPoint;
    }

    /// <summary>
    /// Starts the merge from a new DTO built from the source point's name and the point itself. The
    /// initializer then copies Id, Type, Description, DataType and DataTypeNameDerived explicitly,
    /// so these five values equal the source's whatever the constructor does with its second
    /// argument.
    /// </summary>
    private static FunctionConnectionPointDefinitionDto CreateNewWithMappedDefaultData(FunctionConnectionPointDefinitionDto connPoint)
    {

        return new FunctionConnectionPointDefinitionDto(connPoint.Name, connPoint)
        {
            Id = connPoint.Id,
            Type = connPoint.Type,
            Description = connPoint.Description,
            DataType = connPoint.DataType,
            DataTypeNameDerived = connPoint.DataTypeNameDerived
        };
    }
}
