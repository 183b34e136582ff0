/*
 * Declares the annotation keys as typed static AnnotationKey<T> fields, each built from an
 * upper-case string, and registers most of them in a private string-to-Type dictionary when the
 * class is first used. Static field initializers run in textual order before the static
 * constructor body, so every key object and the dictionary already exist when the constructor
 * reads Key and DataType. ContainsKey answers only from that dictionary, so a string counts as
 * supported only if the constructor added its key, not merely because a field here declares it. Of
 * the 52 declared keys, 43 are registered.
 */
#nullable enable
using System;
using System.Collections.Generic;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;

namespace Bridelor.CodeGeneration.Plc.Function;

/// <summary>
/// List of all supported AnnotationKeys.
/// </summary>
public static class SupportedFunctionAnnotations
{
    /// <summary>
    /// The generic argument fixes the value type tied to the key, and the string passed to Create
    /// is the text that ContainsKey later compares against.
    /// </summary>
    public static readonly AnnotationKey<Guid> ConnectionId =
        AnnotationKey<Guid>.Create("CONNECTIONID");
    public static readonly AnnotationKey<bool> Cmz =
        AnnotationKey<bool>.Create("CMZ");
    public static readonly AnnotationKey<DriverConnectionAnalogFunction> AnalogFunction =
        AnnotationKey<DriverConnectionAnalogFunction>.Create("ANALOGFUNCTION");
    public static readonly AnnotationKey<string> AnalogValue = 
        AnnotationKey<string>.Create("ANALOGVALUE");
    public static readonly AnnotationKey<bool> CloneToInverted = 
        AnnotationKey<bool>.Create("CLONE2INVERTED");
    public static readonly AnnotationKey<string> HardwareInput = 
        AnnotationKey<string>.Create("HARDWAREINPUT");
    public static readonly AnnotationKey<string> HmiDisplayText = 
        AnnotationKey<string>.Create("HMIDISPLAYTEXT");
    public static readonly AnnotationKey<int> InputDelay = 
        AnnotationKey<int>.Create("INPUTDELAY");
    public static readonly AnnotationKey<string> InputDescription = 
        AnnotationKey<string>.Create("INPUTDESCRIPTION");
    public static readonly AnnotationKey<string> Description = 
        AnnotationKey<string>.Create("DESCRIPTION");
    public static readonly AnnotationKey<bool> InputInverted = 
        AnnotationKey<bool>.Create("INPUTINVERTED");
    public static readonly AnnotationKey<DriverConnectionInputMode> InputMode = 
        AnnotationKey<DriverConnectionInputMode>.Create("INPUTMODE");
    public static readonly AnnotationKey<bool> PairCheck = 
        AnnotationKey<bool>.Create("PAIRCHECK");
    /// <summary>
    /// Hide and Disable are declared but never added in the static constructor, so
    /// ContainsKey("HIDE") and ContainsKey("DISABLE") both return false.
    /// </summary>
    public static readonly AnnotationKey<bool> Hide = 
        AnnotationKey<bool>.Create("HIDE");
    public static readonly AnnotationKey<bool> Disable = 
        AnnotationKey<bool>.Create("DISABLE");
    public static readonly AnnotationKey<int> PairCheckGroup = 
        AnnotationKey<int>.Create("PAIRCHECKGROUP");
    public static readonly AnnotationKey<string> RelatedParameter = 
        AnnotationKey<string>.Create("RELATEDPARAMETER");
    /// <summary>
    /// InitialValue is also not registered, so ContainsKey("INITIALVALUE") returns false even
    /// though the field exists.
    /// </summary>
    public static readonly AnnotationKey<string> InitialValue =
        AnnotationKey<string>.Create("INITIALVALUE");
    public static readonly AnnotationKey<string> ZoneGroupName = 
        AnnotationKey<string>.Create("ZONEGROUPNAME");
    public static readonly AnnotationKey<FunctionConnectionZoneType> ZoneType = 
        AnnotationKey<FunctionConnectionZoneType>.Create("ZONETYPE");
    public static readonly AnnotationKey<bool> AutoReset = 
        AnnotationKey<bool>.Create("AUTORESET");
    public static readonly AnnotationKey<bool> DeclarationAsInput = 
        AnnotationKey<bool>.Create("DECLARATIONASINPUT");
    public static readonly AnnotationKey<bool> DisableAuto = 
        AnnotationKey<bool>.Create("DISABLEAUTO");
    public static readonly AnnotationKey<int> ErrorDelay = 
        AnnotationKey<int>.Create("ERRORDELAY");
    public static readonly AnnotationKey<bool> Inverted = 
        AnnotationKey<bool>.Create("INVERTED");
    public static readonly AnnotationKey<FunctionHardwareDirection> Hardware = 
        AnnotationKey<FunctionHardwareDirection>.Create("HARDWARE");
    /// <summary>
    /// HardwareIo is not registered either; ContainsKey("HARDWAREIO") returns false.
    /// </summary>
    public static readonly AnnotationKey<bool> HardwareIo = 
        AnnotationKey<bool>.Create("HARDWAREIO");
    public static readonly AnnotationKey<bool> Persistent = 
        AnnotationKey<bool>.Create("PERSISTENT");
    /// <summary>
    /// Interface is declared between HardwareIo and Persistent but registered near the end of the
    /// static constructor; the position of an Add has no effect on lookups.
    /// </summary>
    public static readonly AnnotationKey<DriverConnectionInputInterface> Interface = 
        AnnotationKey<DriverConnectionInputInterface>.Create("INTERFACE");
    public static readonly AnnotationKey<string> AnalogParameter = 
        AnnotationKey<string>.Create("ANALOGPARAMETER");
    public static readonly AnnotationKey<string> HardwareOutput = 
        AnnotationKey<string>.Create("HARDWAREOUTPUT");
    public static readonly AnnotationKey<bool> HmiButton = 
        AnnotationKey<bool>.Create("HMIBUTTON");
    public static readonly AnnotationKey<string> HmiButtonText = 
        AnnotationKey<string>.Create("HMIBUTTONTEXT");
    public static readonly AnnotationKey<bool> KeepAlive = 
        AnnotationKey<bool>.Create("KEEPALIVE");
    public static readonly AnnotationKey<string> OutputDescription = 
        AnnotationKey<string>.Create("OUTPUTDESCRIPTION");
    public static readonly AnnotationKey<string> OutputGroupName = 
        AnnotationKey<string>.Create("OUTPUTGROUPNAME");
    public static readonly AnnotationKey<DriverConnectionOutputMode> OutputMode = 
        AnnotationKey<DriverConnectionOutputMode>.Create("OUTPUTMODE");
    public static readonly AnnotationKey<string> ZoneName = 
        AnnotationKey<string>.Create("ZONENAME");
    public static readonly AnnotationKey<Project.Model.Types.ButtonMode> ButtonMode =
        AnnotationKey<Project.Model.Types.ButtonMode>.Create("BUTTONMODE");
    public static readonly AnnotationKey<int> DecimalDigits =
        AnnotationKey<int>.Create("DECIMALDIGITS");
    public static readonly AnnotationKey<double> LimitMax =
        AnnotationKey<double>.Create("LIMITMAX");
    public static readonly AnnotationKey<double> LimitMin =
        AnnotationKey<double>.Create("LIMITMIN");
    public static readonly AnnotationKey<string> Unit =
        AnnotationKey<string>.Create("UNIT");
    public static readonly AnnotationKey<bool> Parameter =
        AnnotationKey<bool>.Create("PARAMETER");
    /// <summary>
    /// ParameterType is not registered, so ContainsKey("PARAMETERTYPE") returns false while the
    /// related key Parameter returns true.
    /// </summary>
    public static readonly AnnotationKey<Project.Model.Types.ParameterType> ParameterType =
        AnnotationKey<Project.Model.Types.ParameterType>.Create("PARAMETERTYPE");
    public static readonly AnnotationKey<string> Section =
        AnnotationKey<string>.Create("SECTION");
    public static readonly AnnotationKey<FunctionConnectionType> Type =
        AnnotationKey<FunctionConnectionType>.Create("TYPE");
    /// <summary>
    /// Version, DriverId, VariableNameIn and VariableNameOut are not added in the static
    /// constructor, so ContainsKey returns false for each of their strings.
    /// </summary>
    public static readonly AnnotationKey<string> Version =
        AnnotationKey<string>.Create("VERSION");
    public static readonly AnnotationKey<Guid> DriverId =
        AnnotationKey<Guid>.Create("DRIVERID");
    public static readonly AnnotationKey<string> VariableNameIn =
        AnnotationKey<string>.Create("VARIABLENAMEIN");
    public static readonly AnnotationKey<string> VariableNameOut =
        AnnotationKey<string>.Create("VARIABLENAMEOUT");
    public static readonly AnnotationKey<Guid> Group =
        AnnotationKey<Guid>.Create("GROUP");

    
    /// <summary>
    /// Maps each registered key string to the DataType reported by its AnnotationKey. It uses the
    /// default string comparer, so lookups are ordinal and case-sensitive. The setter is private,
    /// and only the static constructor fills the dictionary.
    /// </summary>
    private static Dictionary<string, Type> KnownAnnotations { get; set; } = new Dictionary<string, Type>();
    
    /// <summary>
    /// Runs once, before the first access to any static member, and after all field initializers
    /// above have completed. Dictionary.Add throws on a repeated key, so if two fields were created
    /// with the same string, for example both with "TYPE", type initialization would fail and every
    /// later use of the class would throw TypeInitializationException.
    /// </summary>
    static SupportedFunctionAnnotations()
    {
        // Description is registered first although it is declared tenth; the dictionary does not
        // depend on insertion order for lookups.
        KnownAnnotations.Add(Description.Key, Description.DataType);
        KnownAnnotations.Add(ConnectionId.Key, ConnectionId.DataType);
        KnownAnnotations.Add(Cmz.Key, Cmz.DataType);
        KnownAnnotations.Add(AnalogFunction.Key, AnalogFunction.DataType);
        KnownAnnotations.Add(AnalogValue.Key, AnalogValue.DataType);
        KnownAnnotations.Add(CloneToInverted.Key, CloneToInverted.DataType);
        KnownAnnotations.Add(HardwareInput.Key, HardwareInput.DataType);
        KnownAnnotations.Add(HmiDisplayText.Key, HmiDisplayText.DataType);
        KnownAnnotations.Add(InputDelay.Key, InputDelay.DataType);
        KnownAnnotations.Add(InputDescription.Key, InputDescription.DataType);
        KnownAnnotations.Add(InputInverted.Key, InputInverted.DataType);
        KnownAnnotations.Add(InputMode.Key, InputMode.DataType);
        KnownAnnotations.Add(PairCheck.Key, PairCheck.DataType);
        KnownAnnotations.Add(PairCheckGroup.Key, PairCheckGroup.DataType);
        KnownAnnotations.Add(RelatedParameter.Key, RelatedParameter.DataType);
        KnownAnnotations.Add(ZoneGroupName.Key, ZoneGroupName.DataType);
        KnownAnnotations.Add(ZoneType.Key, ZoneType.DataType);
        KnownAnnotations.Add(AutoReset.Key, AutoReset.DataType);
        KnownAnnotations.Add(DeclarationAsInput.Key, DeclarationAsInput.DataType);
        KnownAnnotations.Add(DisableAuto.Key, DisableAuto.DataType);
        KnownAnnotations.Add(ErrorDelay.Key, ErrorDelay.DataType);
        KnownAnnotations.Add(Inverted.Key, Inverted.DataType);
        KnownAnnotations.Add(Hardware.Key, Hardware.DataType);
        KnownAnnotations.Add(Persistent.Key, Persistent.DataType);
        KnownAnnotations.Add(AnalogParameter.Key, AnalogParameter.DataType);
        KnownAnnotations.Add(HardwareOutput.Key, HardwareOutput.DataType);
        KnownAnnotations.Add(HmiButton.Key, HmiButton.DataType);
        KnownAnnotations.Add(HmiButtonText.Key, HmiButtonText.DataType);
        KnownAnnotations.Add(KeepAlive.Key, KeepAlive.DataType);
        KnownAnnotations.Add(OutputDescription.Key, OutputDescription.DataType);
        KnownAnnotations.Add(OutputGroupName.Key, OutputGroupName.DataType);
        KnownAnnotations.Add(OutputMode.Key, OutputMode.DataType);
        KnownAnnotations.Add(ZoneName.Key, ZoneName.DataType);
        KnownAnnotations.Add(ButtonMode.Key, ButtonMode.DataType);
        KnownAnnotations.Add(DecimalDigits.Key, DecimalDigits.DataType);
        KnownAnnotations.Add(LimitMax.Key, LimitMax.DataType);
        KnownAnnotations.Add(LimitMin.Key, LimitMin.DataType);
        KnownAnnotations.Add(Unit.Key, Unit.DataType);
        KnownAnnotations.Add(Parameter.Key, Parameter.DataType);
        KnownAnnotations.Add(Section.Key, Section.DataType);
        KnownAnnotations.Add(Type.Key, Type.DataType);
        // Interface and Group are the last two registrations; together with the lines above they
        // make 43 entries, matching the 52 declared fields minus the 9 never added.
        KnownAnnotations.Add(Interface.Key, Interface.DataType);
        KnownAnnotations.Add(Group.Key, Group.DataType);
    }

    /// <summary>
    /// Returns true only for the 43 registered strings, compared exactly. For example, "CMZ" gives
    /// true, "cmz" gives false because case differs, and "HIDE" gives false because that key was
    /// never added. A null key makes Dictionary.ContainsKey throw ArgumentNullException rather than
    /// return false.
    /// </summary>
    public static bool ContainsKey(string key)
    {
        // Only the keys of the dictionary are consulted here; the stored data types play no part
        // in the result.
        return KnownAnnotations.ContainsKey(key);
    }
}
