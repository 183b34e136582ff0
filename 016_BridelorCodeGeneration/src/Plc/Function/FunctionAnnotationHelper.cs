/*
 * Turns a function connection point's property bag into PLC annotation strings, and answers the
 * reverse question of what kind of point a property bag or a parsed attribute dictionary
 * describes. Each ToAnnotationsFor… extension builds a fixed, ordered list of entries, and each
 * entry comes from one of three CreateAnnotation overloads that all emit the same "[Key(value)]"
 * shape. The Is… predicates come in pairs: one reads the property bag directly, the other goes
 * through FunctionAnnotationParser on a dictionary of already parsed attributes. No state is kept
 * between calls, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using static Bridelor.Project.Model.Types.FunctionConnectionTypes;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.CodeGeneration.Plc.Function;

/// <summary>
/// Static holder for the extension methods, so the writers and predicates can be called as
/// cp.ToAnnotationsForZoneOut() or bag.IsCmz() from the code generator.
/// </summary>
public static class FunctionAnnotationHelper
{
    #region Create FunctionConnectionPoint Annotations

    /// <summary>
    /// Writes an outgoing zone point. The first entry is a literal tagging the zone type as Out,
    /// whatever the point's own ZoneType property holds, and the other entries copy properties from
    /// cp in the listed order. The resulting list keeps that order, so moving a line moves its
    /// annotation in the generated output.
    /// </summary>
    internal static List<string> ToAnnotationsForZoneOut(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.Out),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, SupportedFunctionAnnotations.AnalogParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, SupportedFunctionAnnotations.AnalogFunction, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogValue, SupportedFunctionAnnotations.AnalogValue, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.CloneToInverted, SupportedFunctionAnnotations.CloneToInverted, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HardwareInput, SupportedFunctionAnnotations.HardwareInput, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButton, SupportedFunctionAnnotations.HmiButton, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText, SupportedFunctionAnnotations.HmiButtonText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut, SupportedFunctionAnnotations.VariableNameOut, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputMode, SupportedFunctionAnnotations.OutputMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription, SupportedFunctionAnnotations.OutputDescription, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputGroupName, SupportedFunctionAnnotations.OutputGroupName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, SupportedFunctionAnnotations.RelatedParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ZoneGroupName, SupportedFunctionAnnotations.ZoneGroupName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, SupportedFunctionAnnotations.ZoneName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheck, SupportedFunctionAnnotations.PairCheck, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup, SupportedFunctionAnnotations.PairCheckGroup, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Group, SupportedFunctionAnnotations.Group, cp),
        };
    }

    internal static List<string> ToAnnotationsForVarZoneIn(this FunctionConnectionPointDefinitionDto cp)
    {
        // The In variant uses the input-side keys (HardwareOutput, VariableNameIn, InputMode,
        // InputDelay, InputDescription, InputInverted) where the Out list has its output-side
        // ones, and it has no AnalogFunction, CloneToInverted or HardwareInput entry.
        return new List<string>
        {
            CreateAnnotation(SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.In),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, SupportedFunctionAnnotations.AnalogParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogValue, SupportedFunctionAnnotations.AnalogValue, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HardwareOutput, SupportedFunctionAnnotations.HardwareOutput, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButton, SupportedFunctionAnnotations.HmiButton, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText, SupportedFunctionAnnotations.HmiButtonText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn, SupportedFunctionAnnotations.VariableNameIn, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputMode, SupportedFunctionAnnotations.InputMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, SupportedFunctionAnnotations.InputDelay, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, SupportedFunctionAnnotations.InputDescription, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputInverted, SupportedFunctionAnnotations.InputInverted, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, SupportedFunctionAnnotations.RelatedParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ZoneGroupName, SupportedFunctionAnnotations.ZoneGroupName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, SupportedFunctionAnnotations.ZoneName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheck, SupportedFunctionAnnotations.PairCheck, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup, SupportedFunctionAnnotations.PairCheckGroup, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Group, SupportedFunctionAnnotations.Group, cp),
        };
    }

    /// <summary>
    /// Writes a bidirectional zone point, tagged InOut by literal. It carries both the input-side
    /// and output-side keys plus KeepAlive, which neither one-way list has.
    /// </summary>
    internal static List<string> ToAnnotationsForZoneInOut(this FunctionConnectionPointDefinitionDto cp)
    {
        // Unlike the Out and In lists, this one has no AnalogValue, RelatedParameter or
        // ZoneGroupName entry, so those properties never reach the output for an InOut point.
        return new List<string>
        {
            CreateAnnotation(SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.InOut),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogParameter, SupportedFunctionAnnotations.AnalogParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AnalogFunction, SupportedFunctionAnnotations.AnalogFunction, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.CloneToInverted, SupportedFunctionAnnotations.CloneToInverted, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HardwareInput, SupportedFunctionAnnotations.HardwareInput, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HardwareOutput, SupportedFunctionAnnotations.HardwareOutput, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButton, SupportedFunctionAnnotations.HmiButton, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiButtonText, SupportedFunctionAnnotations.HmiButtonText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputDelay, SupportedFunctionAnnotations.InputDelay, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputDescription, SupportedFunctionAnnotations.InputDescription, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputInverted, SupportedFunctionAnnotations.InputInverted, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InputMode, SupportedFunctionAnnotations.InputMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn, SupportedFunctionAnnotations.VariableNameIn, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut, SupportedFunctionAnnotations.VariableNameOut, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.KeepAlive, SupportedFunctionAnnotations.KeepAlive, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputDescription, SupportedFunctionAnnotations.OutputDescription, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputGroupName, SupportedFunctionAnnotations.OutputGroupName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.OutputMode, SupportedFunctionAnnotations.OutputMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheck, SupportedFunctionAnnotations.PairCheck, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.PairCheckGroup, SupportedFunctionAnnotations.PairCheckGroup, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ZoneName, SupportedFunctionAnnotations.ZoneName, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Group, SupportedFunctionAnnotations.Group, cp),
        };
    }

    /// <summary>
    /// Writes a Cmz point. This list starts with no literal: even the Cmz flag is read from cp, so
    /// the emitted value is whatever the property or its fallback holds. Any point can be written
    /// with this list, whatever its Cmz property says.
    /// </summary>
    internal static List<string> ToAnnotationsForVarCmz(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Cmz, SupportedFunctionAnnotations.Cmz, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.AutoReset, SupportedFunctionAnnotations.AutoReset, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.DeclarationAsInput, SupportedFunctionAnnotations.DeclarationAsInput, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.DisableAuto, SupportedFunctionAnnotations.DisableAuto, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ErrorDelay, SupportedFunctionAnnotations.ErrorDelay, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Inverted, SupportedFunctionAnnotations.Inverted, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Group, SupportedFunctionAnnotations.Group, cp),
        };
    }

    /// <summary>
    /// Writes an input parameter. Two literal headers come first, Parameter set to true and
    /// ParameterType set to Input. Then come property-backed entries, three of which have
    /// differently named keys: ParameterUnit becomes Unit, ParameterDisable becomes Disable and
    /// ParameterHide becomes Hide.
    /// </summary>
    internal static List<string> ToAnnotationsForVarParameterIn(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(SupportedFunctionAnnotations.Parameter, true),
            CreateAnnotation(SupportedFunctionAnnotations.ParameterType, ParameterType.Input),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ButtonMode, SupportedFunctionAnnotations.ButtonMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.DecimalDigits, SupportedFunctionAnnotations.DecimalDigits, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.LimitMax, SupportedFunctionAnnotations.LimitMax, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.LimitMin, SupportedFunctionAnnotations.LimitMin, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit, SupportedFunctionAnnotations.Unit, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, SupportedFunctionAnnotations.RelatedParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InitialValue, SupportedFunctionAnnotations.InitialValue, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable, SupportedFunctionAnnotations.Disable, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide, SupportedFunctionAnnotations.Hide, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Group, SupportedFunctionAnnotations.Group, cp),
        };
    }

    /// <summary>
    /// The same list as the input parameter, with ParameterType Output in the header and no Group
    /// entry at the end.
    /// </summary>
    internal static List<string> ToAnnotationsForVarParameterOut(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(SupportedFunctionAnnotations.Parameter, true),
            CreateAnnotation(SupportedFunctionAnnotations.ParameterType, ParameterType.Output),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ButtonMode, SupportedFunctionAnnotations.ButtonMode, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.DecimalDigits, SupportedFunctionAnnotations.DecimalDigits, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HmiDisplayText, SupportedFunctionAnnotations.HmiDisplayText, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.LimitMax, SupportedFunctionAnnotations.LimitMax, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.LimitMin, SupportedFunctionAnnotations.LimitMin, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterUnit, SupportedFunctionAnnotations.Unit, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.RelatedParameter, SupportedFunctionAnnotations.RelatedParameter, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.InitialValue, SupportedFunctionAnnotations.InitialValue, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterDisable, SupportedFunctionAnnotations.Disable, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.ParameterHide, SupportedFunctionAnnotations.Hide, cp),
        };
    }

    /// <summary>
    /// Writes an external I/O variable. There is no type-tagging literal, only description,
    /// persistence and the two hardware properties.
    /// </summary>
    internal static List<string> ToAnnotationsForVarExternalIo(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Persistent, SupportedFunctionAnnotations.Persistent, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Hardware, SupportedFunctionAnnotations.Hardware, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.HardwareIo, SupportedFunctionAnnotations.HardwareIo, cp),
        };
    }

    /// <summary>
    /// Writes a local variable, emitting only the Description and Persistent entries.
    /// </summary>
    internal static List<string> ToAnnotationsForVarLocal(this FunctionConnectionPointDefinitionDto cp)
    {
        return new List<string>
        {
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Description, SupportedFunctionAnnotations.Description, cp),
            CreateAnnotation(WellKnownFunctionConnectionPointPropertyKeys.Persistent, SupportedFunctionAnnotations.Persistent, cp),
        };
    }

    #endregion

    #region Create Annotation string

    /// <summary>
    /// Reads the property as T and, if that yields null, uses the key's FallbackValue cast to T.
    /// When T is a non-nullable value type the value can never be null, so the fallback is never
    /// used. If the fallback is not a T, the cast throws InvalidCastException. A null that survives
    /// is printed as empty text.
    /// </summary>
    private static string CreateAnnotation<T>(PropertyKey key, AnnotationKey<T> annotationKey, FunctionConnectionPointDefinitionDto cp)
    {
        var value = cp.Get<T>(key);

        // The cast is unboxing when T is a value type, so the fallback's runtime type must match T
        // exactly. A boxed int fallback used where T is long, for example, throws.
        value ??= (T)key.FallbackValue;

        // The value is formatted by string interpolation, using its ToString in the current
        // culture. For instance, an annotation key "X" with the value 2.5 gives "[X(2.5)]" under
        // an invariant-style culture, but a comma decimal separator under some others.
        return $"[{annotationKey.Key}({value})]";
    }

    /// <summary>
    /// Any call whose annotation key is an AnnotationKey&lt;Guid&gt; binds here rather than to the
    /// generic overload, because C# prefers the non-generic candidate when both fit equally well.
    /// The property is read as a GroupInfoId and only its Guid is printed. No fallback is applied.
    /// </summary>
    private static string CreateAnnotation(PropertyKey key, AnnotationKey<Guid> annotationKey, FunctionConnectionPointDefinitionDto cp)
    {
        var groupInfoId = cp.Get<GroupInfoId>(key);

        // The Guid is printed in its default "D" format, with hyphens and no braces, e.g.
        // "[X(00000000-0000-0000-0000-000000000000)]" for an empty Guid.
        return $"[{annotationKey.Key}({groupInfoId.Guid})]";
    }

    /// <summary>
    /// Emits a literal value that is not read from cp. The ZoneType and parameter headers are built
    /// this way. An enum value prints as its member name, so FunctionConnectionZoneType.Out appears
    /// as "Out".
    /// </summary>
    private static string CreateAnnotation<T>(AnnotationKey<T> annotationKey, T value)
    {
        return $"[{annotationKey.Key}({value})]";
    }

    #endregion

    #region Is Functions
    /// <summary>
    /// Reads the Cmz flag straight from the property bag, so the result is whatever Get&lt;bool&gt;
    /// returns for that key.
    /// </summary>
    public static bool IsCmz(this PropertyBagBase propertyBag)
    {
        return propertyBag.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.Cmz);
    }

    /// <summary>
    /// Dictionary counterpart of IsCmz. The parsing goes through FunctionAnnotationParser with
    /// false passed as the third argument.
    /// </summary>
    public static bool IsCmz(Dictionary<string, string> attributes)
    {
        return FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.Cmz, false);
    }

    public static bool IsZoneIn(this PropertyBagBase propertyBag)
    {
        // Compares with exact equality, so an InOut point does not count as In here. IsZoneInOut
        // is the separate check for that case.
        return propertyBag.Get<FunctionConnectionZoneType>(WellKnownFunctionConnectionPointPropertyKeys.ZoneType) == FunctionConnectionZoneType.In;
    }

    public static bool IsZoneIn(Dictionary<string, string> attributes)
    {
        // Passes Out, not In, as the third argument to ParseValue. If the parser returns that
        // argument for a missing or unparsable attribute, the comparison with In is false, so only
        // an explicit In matches.
        return FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.Out) == FunctionConnectionZoneType.In;
    }

    public static bool IsZoneOut(this PropertyBagBase propertyBag)
    {
        return propertyBag.Get<FunctionConnectionZoneType>(WellKnownFunctionConnectionPointPropertyKeys.ZoneType) == FunctionConnectionZoneType.Out;
    }

    public static bool IsZoneOut(Dictionary<string, string> attributes)
    {
        // Passes In as the third argument for the same reason: only a parsed value of Out can make
        // this return true.
        return FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.In) == FunctionConnectionZoneType.Out;
    }

    public static bool IsZoneInOut(this PropertyBagBase propertyBag)
    {
        return propertyBag.Get<FunctionConnectionZoneType>(WellKnownFunctionConnectionPointPropertyKeys.ZoneType) == FunctionConnectionZoneType.InOut;
    }

    public static bool IsZoneInOut(Dictionary<string, string> attributes)
    {
        // Passes Out as the third argument, which can never equal InOut, so only an explicit InOut
        // attribute matches.
        return FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.ZoneType, FunctionConnectionZoneType.Out) == FunctionConnectionZoneType.InOut;
    }

    /// <summary>
    /// Both conditions must hold: the Parameter flag is set and the ParameterType is Output. A bag
    /// whose type is Output but whose Parameter flag is false returns false.
    /// </summary>
    public static bool IsParameterOut(this PropertyBagBase propertyBag)
    {
        // ParameterType is read before the flag is checked, so this Get runs even when the point
        // is not a parameter.
        var parameterType = propertyBag.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);

        return IsParameter(propertyBag) && parameterType == ParameterType.Output;
    }

    public static bool IsParameterOut(Dictionary<string, string> attributes)
    {
        // Unlike the property-bag overload, only the ParameterType attribute is checked here and
        // the Parameter flag is not. Input is passed as the third argument, so only an explicit
        // Output matches.
        return FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.ParameterType, ParameterType.Input) == ParameterType.Output;
    }

    public static bool IsParameterIn(this PropertyBagBase propertyBag)
    {
        // Mirror of IsParameterOut for Input. It again needs the Parameter flag as well as the
        // type.
        var parameterType = propertyBag.Get<ParameterType>(WellKnownFunctionConnectionPointPropertyKeys.ParameterType);

        return IsParameter(propertyBag) && parameterType == ParameterType.Input;
    }

    /// <summary>
    /// Plain static method rather than an extension. Both property-bag direction checks call it as
    /// their gate.
    /// </summary>
    public static bool IsParameter(PropertyBagBase propertyBag)
    {
        return propertyBag.Get<bool>(WellKnownFunctionConnectionPointPropertyKeys.Parameter);
    }

    /// <summary>
    /// Needs two things: the parsed ParameterType must be Input, and the PLCopen variable must
    /// carry the input_constant marker. An Input-typed variable without that marker returns false.
    /// </summary>
    public static bool IsParameterIn(Calsavex.PlcOpen.Definition.varListPlainVariable variable, Dictionary<string, string> attributes)
    {
        // Output is passed as the third argument, so an absent or unrecognised ParameterType fails
        // the Input check at the next step.
        var parameterType = FunctionAnnotationParser.ParseValue(attributes, SupportedFunctionAnnotations.ParameterType, ParameterType.Output);

        if (parameterType != ParameterType.Input)
        {
            // Returning early here means addData is not looked at unless the attribute already
            // says Input.
            return false;
        }

        return IsInputConstant(variable);
    }

    /// <summary>
    /// Serves as the second gate of the attribute-based IsParameterIn. When addData is null or
    /// empty, the short-circuiting &amp;&amp; returns false before any element is indexed.
    /// </summary>
    public static bool IsInputConstant(Calsavex.PlcOpen.Definition.varListPlainVariable variable)
    {
        // Every condition must hold, and only the first addData entry is searched. The documentation
        // element is not required. The match is a plain substring test on the
        // trimmed inner XML, so the exact quoting and casing of the input_constant attribute
        // matter. Constant-ness is taken from the PLCopen variable rather than from the attribute
        // dictionary.
        if (variable.addData is not null && variable.addData.Length > 0 && variable.addData[0].Any.InnerXml.Trim().Contains("Attribute Name=\"input_constant\""))
        {
            return true;
        }

        return false;
    }
    #endregion
}
