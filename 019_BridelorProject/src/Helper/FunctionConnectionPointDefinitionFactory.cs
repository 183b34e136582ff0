using System;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using static Bridelor.Project.Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys;

namespace Bridelor.Project.Helper;

/// <summary>
/// Helper class for creating default function connection points.
/// Provides factory methods for creating connection points with predefined properties based on their type
/// (input, output, inout, parameter, CMZ, external IO, or local).
/// </summary>
public static class FunctionConnectionPointDefinitionFactory
{
    /// <summary>
    /// Creates a default function connection point definition based on the specified type identifier and name.
    /// </summary>
    /// <param name="type">The type identifier indicating what kind of connection point to create (In, Out, InOut, Parameter, Cmz, ExternalIo, or Local).</param>
    /// <param name="name">The name to assign to the newly created connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured with default properties
    /// appropriate for the specified connection point type; a local connection point for any unknown type.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnection(FunctionConnectionPointTypeId type, string name)
    {
        // Kinds are compared by Equals against the well known ids, checked in order; the first
        // match decides.
        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.In))
        {
            return CreateDefaultConnectionIn(name);
        }

        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Out))
        {
            return CreateDefaultConnectionOut(name);
        }

        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.InOut))
        {
            return CreateDefaultConnectionInOut(name);
        }

        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Parameter))
        {
            return CreateDefaultConnectionParameter(name);
        }

        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Cmz))
        {
            return CreateDefaultConnectionCmz(name);
        }

        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.ExternalIo))
        {
            return CreateDefaultConnectionExternalIo(name);
        }


        if (type.Equals(Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Local))
        {
            return CreateDefaultConnectionLocal(name);
        }

        // Any type not listed, including an unknown one, falls back to a local connection point.
        return CreateDefaultConnectionLocal(name);
    }

    /// <summary>
    /// Creates a default function connection point for input type with boolean data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as an input connection point with BOOL data type,
    /// including properties for zone type, descriptions, analog settings, input modes, and pair check configuration.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionIn(string name)
    {
        // The Description member is filled with a generated text while the Description property
        // set below starts empty; the two are stored separately.
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.In,
            DataType = FunctionConnectionDataTypes.BOOL
        };

        // The zone type is the reverse of the connection direction: an In point maps to an Out
        // zone.
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.Out);
        result.Set(Description, string.Empty);
        result.Set(AnalogParameter, string.Empty);
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, FunctionConnectionTypes.DriverConnectionAnalogFunction.None);
        result.Set(AnalogValue, string.Empty);
        result.Set(InputMode, FunctionConnectionTypes.DriverConnectionInputMode.Digital);
        result.Set(InputDelay, 0);
        result.Set(InputDescription, string.Empty);
        result.Set(InputInverted, false);
        result.Set(HardwareOutput, string.Empty);
        result.Set(VariableNameOut, string.Empty);
        result.Set(PairCheck, false);
        result.Set(PairCheckGroup, 0);

        return result;
    }

    /// <summary>
    /// Creates a default function connection point for output type with boolean data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as an output connection point with BOOL data type,
    /// including properties for zone type, descriptions, analog settings, output modes, invert options, and hardware input settings.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionOut(string name)
    {
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Out,
            DataType = FunctionConnectionDataTypes.BOOL
        };

        // An Out point maps to an In zone, mirroring the In case.
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.In);
        result.Set(Description, string.Empty);
        result.Set(AnalogParameter, string.Empty);
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, FunctionConnectionTypes.DriverConnectionAnalogFunction.None);
        result.Set(AnalogValue, string.Empty);
        result.Set(CloneToInverted, false);
        result.Set(HardwareInput, string.Empty);
        result.Set(HmiDisplayText, string.Empty);
        result.Set(OutputMode, FunctionConnectionTypes.DriverConnectionOutputMode.Digital);
        result.Set(OutputDescription, string.Empty);
        result.Set(VariableNameIn, string.Empty);
        // The zone name starts equal to the connection point name.
        result.Set(ZoneName, name);

        return result;
    }

    /// <summary>
    /// Creates a default function connection point for InOut type with boolean data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as an InOut connection point with BOOL data type,
    /// supporting both input and output direction with properties for both input and output configurations.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionInOut(string name)
    {
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.InOut,
            DataType = FunctionConnectionDataTypes.BOOL
        };

        // InOut combines the input settings of an In point with the output settings of an Out
        // point, and its zone type is InOut.
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.InOut);
        result.Set(Description, string.Empty);
        result.Set(AnalogParameter, string.Empty);
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, FunctionConnectionTypes.DriverConnectionAnalogFunction.None);
        result.Set(AnalogValue, string.Empty);
        result.Set(CloneToInverted, false);
        result.Set(InputMode, FunctionConnectionTypes.DriverConnectionInputMode.Digital);
        result.Set(InputDelay, 0);
        result.Set(InputDescription, string.Empty);
        result.Set(InputInverted, false);
        // Unlike the In and Out points, which leave the variable names empty, InOut presets both
        // names so the two directions get distinct names from the start.
        result.Set(VariableNameIn, "xIn");
        result.Set(PairCheck, false);
        result.Set(PairCheckGroup, 0);
        result.Set(HardwareInput, string.Empty);
        result.Set(HmiDisplayText, string.Empty);
        result.Set(OutputMode, FunctionConnectionTypes.DriverConnectionOutputMode.Digital);
        result.Set(OutputDescription, string.Empty);
        result.Set(VariableNameOut, "xOut");
        result.Set(ZoneName, name);

        return result;
    }


    /// <summary>
    /// Creates a default function connection point for parameter type with real number data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as a parameter connection point with REAL data type,
    /// including properties for parameter type, decimal digits, button mode, HMI display text, limits, and unit settings.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionParameter(string name)
    {
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Parameter,
            DataType = FunctionConnectionDataTypes.REAL
        };

        // The model type names are qualified in full here because the static import of the
        // property keys also brings in keys named ParameterType and ButtonMode.
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.ParameterType, Model.Types.ParameterType.Input);
        result.Set(Parameter, true);
        result.Set(Description, string.Empty);
        result.Set(Model.WellKnownIds.WellKnownFunctionConnectionPointPropertyKeys.ButtonMode, Model.Types.ButtonMode.PushButton);
        // -1 is stored as the default number of decimal digits, not a count.
        result.Set(DecimalDigits, -1);
        result.Set(HmiDisplayText, string.Empty);
        // The default range is 0 to 100.
        result.Set(LimitMin, 0);
        result.Set(LimitMax, 100);
        result.Set(ParameterUnit, string.Empty);
        result.Set(RelatedParameter, string.Empty);
        result.Set(InitialValue, string.Empty);
        result.Set(ParameterDisable, false);
        result.Set(ParameterHide, false);

        return result;
    }

    /// <summary>
    /// Creates a default function connection point for CMZ type with boolean data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as a CMZ connection point with BOOL data type,
    /// including properties for description, HMI display text, automatic reset, declaration settings, disable auto,
    /// error delay, and inversion.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionCmz(string name)
    {
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Cmz,
            DataType = FunctionConnectionDataTypes.BOOL
        };

        // The Cmz flag marks this property set as belonging to a CMZ point, as the Parameter flag
        // does for parameter points.
        result.Set(Cmz, true);
        result.Set(Description, string.Empty);
        result.Set(HmiDisplayText, string.Empty);
        result.Set(AutoReset, false);
        result.Set(DeclarationAsInput, false);
        result.Set(DisableAuto, false);
        // The error delay starts at zero.
        result.Set(ErrorDelay, 0);
        result.Set(Inverted, false);

        return result;
    }

    /// <summary>
    /// Creates a default function connection point for external IO type with real number data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as an external IO connection point with REAL data type,
    /// including properties for description, persistence, hardware direction, and hardware IO flag.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionExternalIo(string name)
    {
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.ExternalIo,
            DataType = FunctionConnectionDataTypes.REAL
        };

        result.Set(Description, string.Empty);
        result.Set(Persistent, false);
        // No hardware direction is preset, and the hardware IO flag below starts off.
        result.Set(Hardware, FunctionConnectionTypes.FunctionHardwareDirection.None);
        result.Set(HardwareIo, false);

        return result;
    }

    /// <summary>
    /// Creates a default function connection point for local type with real number data type and predefined properties.
    /// </summary>
    /// <param name="name">The name to assign to the connection point.</param>
    /// <returns>
    /// A <see cref="FunctionConnectionPointDefinitionDto"/> configured as a local connection point with REAL data type,
    /// including a description property for internal variable declaration.
    /// </returns>
    public static FunctionConnectionPointDefinitionDto CreateDefaultConnectionLocal(string name)
    {
        // Local points take only a description property, so this is also the smallest set any
        // fallback point receives.
        var result = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = Model.WellKnownIds.WellKnownFunctionConnectionPointTypeId.Local,
            DataType = FunctionConnectionDataTypes.REAL
        };

        // Local Declarations as internal variables
        // Optional, no specific Template
        result.Set(Description, string.Empty);

        return result;
    }
}
