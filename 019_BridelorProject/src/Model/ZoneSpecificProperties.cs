/*
 * Defines typed property keys for zone objects. Each key pairs an identifier, built from a parsed
 * GUID literal, with a value type and the default passed to PropertyKey.Create. The keys are
 * grouped into ghost mode, virtual input, input signal handling, output signal handling, zone
 * mapping and windows, and decision paths. The class holds only static fields and no methods, so
 * nothing depends on call order. C# runs the field initialisers once, before any of these fields
 * is first read.
 */
using System;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model;

public static class ZoneSpecificProperties
{
    /// <summary>
    /// Each key's identity comes from its GUID literal. Changing a literal gives that key a
    /// different PropertyId, so two keys must never share one.
    /// </summary>
    public static readonly PropertyKey GhostMode = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("386c14f4-4961-4db4-b88d-2234e9924f7f")), false);
    public static readonly PropertyKey GhostModeDelay = PropertyKey.Create<int>(new PropertyId(Guid.Parse("20e1afa4-0f8a-45ff-83b0-a3a88e483b67")), 0);

    /// <summary>
    /// The delay keys default to 0. String keys such as VirtualInput default to string.Empty rather
    /// than null, so readers of the default get a usable empty string.
    /// </summary>
    public static readonly PropertyKey VirtualInputDelay = PropertyKey.Create<int>(new PropertyId(Guid.Parse("ab0be294-2b4b-4519-834d-51519b798be8")), 0);
    public static readonly PropertyKey VirtualInput = PropertyKey.Create<string>(new PropertyId(Guid.Parse("513905a1-3dc1-4f58-a368-a3e8ab871f14")), string.Empty);
    public static readonly PropertyKey VirtualInputInverted = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("1c0de7cd-a4d9-4ca9-b1f9-79abb53c7213")), false);

    /// <summary>
    /// Both signal-mode keys, this one and OutputMode, default to ZoneSignalMode.Digital. The
    /// analog function defaults to AnalogFunction.None and the analog setpoint to 0.
    /// </summary>
    public static readonly PropertyKey InputMode = PropertyKey.Create<ZoneSignalMode>(new PropertyId(Guid.Parse("c26c2321-9633-4e81-b503-f4521b7b4e8c")), ZoneSignalMode.Digital);
    public static readonly PropertyKey InputAnalogFunction = PropertyKey.Create<AnalogFunction>(new PropertyId(Guid.Parse("63445c2f-145f-4f3b-ad8d-c860095884a1")), AnalogFunction.None);
    public static readonly PropertyKey InputAnalogSetpoint = PropertyKey.Create<double>(new PropertyId(Guid.Parse("abac285e-d49f-4715-a899-6fc7facc37d4")), 0);
    public static readonly PropertyKey InputExpression = PropertyKey.Create<string>(new PropertyId(Guid.Parse("11c3bda1-6840-49f1-9f25-d836a3e2998a")), string.Empty);
    /// <summary>
    /// Keys typed as ParameterId, ParameterListId or ZoneId pass default as their initial value, so
    /// an unset reference is that id type's default value.
    /// </summary>
    public static readonly PropertyKey InputAnalogSetpointParameter = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("aac00f9e-c9e6-43a2-ba44-c9e246f05ae9")), default);
    public static readonly PropertyKey InputParameter = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("d92dfaf4-b62b-415f-be6f-f050681553ee")), default);
    public static readonly PropertyKey InputParameterList = PropertyKey.Create<ParameterListId>(new PropertyId(Guid.Parse("bb31fe6c-c93a-4217-9789-d8c5e881969d")), default);
    public static readonly PropertyKey OutputDistribution = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("3afb8b30-bd40-4c2b-8a54-f19f16e1b1d4")), default);
    /// <summary>
    /// This flag is a separate bool key next to OutputDistribution and defaults to false.
    /// </summary>
    public static readonly PropertyKey OutputDistributionStored = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("5e8fc7fd-6da9-4f0a-846b-c93a088729d3")), false);
    public static readonly PropertyKey DeclarationAsHardwareInput = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("965435ee-0743-4a0f-8b65-6f81a6c2ba37")), false);
    public static readonly PropertyKey InputDescription = PropertyKey.Create<string>(new PropertyId(Guid.Parse("f5db5cd7-ffed-4375-be8d-37f157e7e952")), string.Empty);

    /// <summary>
    /// The output keys mirror the input group: a mode, a parameter, a parameter list, an analog
    /// setpoint parameter, a hardware declaration flag and a description. They add an analog value
    /// defaulting to 0.0 and an output group string.
    /// </summary>
    public static readonly PropertyKey VirtualOutput = PropertyKey.Create<string>(new PropertyId(Guid.Parse("892684f2-8199-4f30-9eb1-b5eabe669efc")), string.Empty);
    public static readonly PropertyKey OutputGroup = PropertyKey.Create<string>(new PropertyId(Guid.Parse("451a7275-1a1d-4376-8f3b-01ed13bec9cc")), string.Empty);
    public static readonly PropertyKey OutputMode = PropertyKey.Create<ZoneSignalMode>(new PropertyId(Guid.Parse("1c9116c7-e955-4e16-a5e3-4eded72895f7")), ZoneSignalMode.Digital);
    public static readonly PropertyKey OutputAnalogValue = PropertyKey.Create<double>(new PropertyId(Guid.Parse("13c5d048-8663-4c44-845a-972a6c92b3af")), 0.0);
    public static readonly PropertyKey OutputAnalogSetpointParameter = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("78af692c-c03b-4143-8406-b40f2a15f419")), default);
    public static readonly PropertyKey OutputParameter = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("7441fe20-f8f9-4b56-a9ef-355ebd41535a")), default);
    public static readonly PropertyKey DeclarationAsHardwareOutput = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("c19e3f2d-e9b6-449c-b839-fb1fec58102f")), false);
    public static readonly PropertyKey OutputDescription = PropertyKey.Create<string>(new PropertyId(Guid.Parse("307f5b9a-2815-484e-8d92-ad2bdab2f335")), string.Empty);
    public static readonly PropertyKey OutputParameterList = PropertyKey.Create<ParameterListId>(new PropertyId(Guid.Parse("e9a914a7-c4b2-455b-a839-5720ca7311ea")), default);

    public static readonly PropertyKey ZoneMapped = PropertyKey.Create<ZoneId>(new PropertyId(Guid.Parse("5592e89f-65fd-4dff-8e6f-2ed8ec495f95")), default);
    public static readonly PropertyKey ZoneOutExtends = PropertyKey.Create<ZoneId>(new PropertyId(Guid.Parse("f897d2f2-28ea-43e2-9b55-f27f0f140514")), default);
    /// <summary>
    /// The positive and negative window parameters are separate keys, each holding its own
    /// ParameterId.
    /// </summary>
    public static readonly PropertyKey WindowParameterPositive = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("ae8661e3-29fe-437a-82ab-20554f8060ac")), default);
    public static readonly PropertyKey WindowParameterNegative = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("fe83edca-65a7-48a9-8292-4fc12bd7a4f9")), default);

    /// <summary>
    /// The default is written as Types.DecisionCriteria.Zone because, inside this class, the simple
    /// name DecisionCriteria resolves to this field, whose type is PropertyKey. The generic
    /// argument sits in a type-only position, so there the same name still finds the enum.
    /// </summary>
    public static PropertyKey DecisionCriteria = PropertyKey.Create<DecisionCriteria>(new PropertyId(Guid.Parse("be3369ab-0602-410c-bf18-76629507e102")), Types.DecisionCriteria.Zone);
    public static readonly PropertyKey DecisionPathZone            = PropertyKey.Create<ZoneId>(new PropertyId(Guid.Parse("7b3966fb-a94c-40b9-8544-c551f468755d")), new ZoneId(Guid.Empty));
    public static PropertyKey DecisionPathParameter                = PropertyKey.Create<ParameterId>(new PropertyId(Guid.Parse("642538b7-bf86-432d-b36d-22646b1a1919")), new ParameterId(Guid.Empty));
    public static readonly PropertyKey DecisionPathZoneInverted    = PropertyKey.Create<bool>(new PropertyId(Guid.Parse("8471672d-3722-41bd-b72a-30c3f6a4576b")), false);
}
