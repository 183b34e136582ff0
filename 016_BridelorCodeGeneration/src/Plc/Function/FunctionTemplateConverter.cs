/*
 * Turns a function template into a PLCopen function-block POU. GenerateTemplatePouBuilder sorts
 * every connection point into local, input, output and in-out variable lists, copies the template
 * source code unchanged as the body, attaches the interface as plain text in add-data, and sets
 * the version. Each list scans all connection points with independent checks, so one point can
 * yield several variables; a zone in/out point gives an input named by VariableNameIn and an
 * output named by VariableNameOut. Every variable goes through Create, which maps the data type
 * with Map and joins the annotation lines into the comment. GetExternalVars and
 * GetExternalVarsInstance are internal so other generators can reuse the in-out variable rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Calsavex.PlcOpen.Shema;

using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace Bridelor.CodeGeneration.Plc.Function;

public static class FunctionTemplateConverter
{
    /// <summary>
    /// Serializes the builder to the schema type at once; call GenerateTemplatePouBuilder instead
    /// when the POU must still be changed before serialization.
    /// </summary>
    public static projectTypesPou GenerateTemplatePou(FunctionTemplateDto template, Version versionGarreZa)
    {
        return GenerateTemplatePouBuilder(template, versionGarreZa).ToPlcOpenXml();
    }

    /// <summary>
    /// Generiert ein FunctionBlock auf Basis eines FunctionTemplates, ich gehe aktuell immer davon aus dass es keine BaseTemplate gibt -> ich darf ein Template immer komplett ausgeben
    /// </summary>
    /// <param name="template">Eine der Driver-Templates</param>
    /// <returns>Ein PlcOpen Block als Pou</returns>

    internal static PouBuilder GenerateTemplatePouBuilder(FunctionTemplateDto template, Version versionGarreZa)
    {
        // The function block is named after the template, and the variable lists are added in the
        // fixed order local, input, output, in-out.
        var builder = PouBuilder.FunctionBlock(template.Name);

        builder.AddLocalVariables(CreateLocalVars(template));
        builder.AddLocalVariables(CreateInputVars(template));
        builder.AddLocalVariables(CreateOutputVars(template));

        builder.AddLocalVariables(CreateInOutputVars(template));

        var codeBuilder = CodeBuilder.New();
        // The template source is inserted as-is without parsing, so its text must already be valid
        // body code for this block.
        codeBuilder.Append(template.SourceCode);
        builder.SetCodeElement(codeBuilder);

        builder.AddAddData(CreateAddData(template));
        builder.SetVersionInfo(versionGarreZa);
        return builder;
    }

    private static VariableListBuilder CreateLocalVars(FunctionTemplateDto template)
    {
        var builder = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);

        foreach (var cp in template.ConnectionPoints)
        {
            // Only points whose type equals Local become local variables, named after cp.Name.
            if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.Local))
            {
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarLocal(cp), cp);
                builder.AddVariable(vi);
            }
        }
        return builder;
    }

    private static VariableListBuilder CreateInputVars(FunctionTemplateDto template)
    {
        var builder = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);

        foreach (var cp in template.ConnectionPoints)
        {
            if (FunctionAnnotationHelper.IsParameterIn(cp))
            {
                // This is the only call that passes true for inputConstant, so parameter inputs
                // are the only variables declared constant.
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarParameterIn(cp), cp, true);
                builder.AddVariable(vi);
            }

            // These checks are separate ifs, not else-ifs, so a point that matches several
            // predicates adds one variable per match.
            if (FunctionAnnotationHelper.IsZoneInOut(cp))
            {
                var vi = Create( cp.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn), FunctionAnnotationHelper.ToAnnotationsForZoneInOut(cp), cp);
                builder.AddVariable(vi);
            }

            // Zone-out points are declared among the inputs, while zone-in points are declared
            // among the outputs below.
            if (FunctionAnnotationHelper.IsZoneOut(cp))
            {
                var vi = Create( FunctionAnnotationHelper.ToAnnotationsForZoneOut(cp), cp);
                builder.AddVariable(vi);
            }
        }
        return builder;
    }
    private static VariableListBuilder CreateOutputVars(FunctionTemplateDto template)
    {
        var builder = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Output);

        foreach (var cp in template.ConnectionPoints)
        {
            if (FunctionAnnotationHelper.IsCmz(cp))
            {
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarCmz(cp), cp);
                builder.AddVariable(vi);
            }

            if (FunctionAnnotationHelper.IsZoneInOut(cp))
            {
                // Pairs with the input added in CreateInputVars: the same zone in/out point gets a
                // second variable, this time named by VariableNameOut.
                var vi = Create(cp.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut), FunctionAnnotationHelper.ToAnnotationsForZoneInOut(cp), cp);
                builder.AddVariable(vi);
            }

            if (FunctionAnnotationHelper.IsZoneIn(cp))
            {
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarZoneIn(cp), cp);
                builder.AddVariable(vi);
            }

            if (FunctionAnnotationHelper.IsParameterOut(cp))
            {
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarParameterOut(cp), cp);
                builder.AddVariable(vi);
            }
        }

        return builder;
    }
    /// <summary>
    /// The in-out list holds only ExternalIo points, taken from GetExternalVars.
    /// </summary>
    private static VariableListBuilder CreateInOutputVars(FunctionTemplateDto template)
    {
        var builder = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.InOutput);

        var vars = GetExternalVars(template.ConnectionPoints);
        builder.AddVariables(vars);

        return builder;
    }

    /// <summary>
    /// Yields one variable per ExternalIo point in input order, named after cp.Name; an empty or
    /// non-matching sequence yields an empty list.
    /// </summary>
    internal static List<VarInfo> GetExternalVars(IEnumerable<FunctionConnectionPointDefinitionDto> connectionPoints)
    {
        var vars = new List<VarInfo>();
        foreach (var cp in connectionPoints)
        {
            if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))
            {
                var vi = Create(FunctionAnnotationHelper.ToAnnotationsForVarExternalIo(cp), cp);
                vars.Add(vi);
            }
        }

        return vars;
    }


    /// <summary>
    /// Instance form: names come from HelperFunction.GetGvlVariableName using the mapped type, the
    /// instance and the connection, and the given access attribute is passed on, while the template
    /// form always uses None.
    /// </summary>
    internal static List<VarInfo> GetExternalVarsInstance(CodeGenInfoFunctionInstance instance, PlcAccessAttribute access)
    {
        var vars = new List<VarInfo>();
        foreach (var cp in instance.Connections)
        {
            if (cp.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))
            {
                var annotations = FunctionAnnotationHelper.ToAnnotationsForVarExternalIo(cp);
                var vi = Create(HelperFunction.GetGvlVariableName(Map(cp.DataType), instance, cp), annotations,cp, false, access);
                vars.Add(vi);
            }
        }
        return vars;
    }

    private static addDataData[] CreateAddData(FunctionTemplateDto bridelorDriverTemplate)
    {
        List<addDataData> addDataDatas = new List<addDataData>();

        // The interface text is built from the template name and all connection points, with false
        // as the third argument, and is stored as a comment element under the add-data name
        // InterfaceAsPlainText.
        string interfaceString = FunctionParseHelper.GetFunctionBlockInterfaceFromConnections(
            bridelorDriverTemplate.Name,
            bridelorDriverTemplate.ConnectionPoints.ToList(),
            false);
        // Add to add data as comment
        var addData =
                ShemaElementHelper.CreateAddDataElement(
                    "InterfaceAsPlainText",
                    ShemaElementHelper.CreateCommentElement(interfaceString),
                    addDataDataHandleUnknown.implementation);
        addDataDatas.Add(addData);


        return addDataDatas.ToArray();
    }



    /// <summary>
    /// Uses the connection point's own name as the variable name.
    /// </summary>
    private static VarInfo Create(List<string> annotations, FunctionConnectionPointDefinitionDto cp, bool inputConstant = false)
    {
        return Create( cp.Name, annotations, cp, inputConstant);
    }
    /// <summary>
    /// Every variable in this converter is built here, so type mapping, the constant flag and the
    /// comment format stay the same for all lists.
    /// </summary>
    private static VarInfo Create(string varName, List<string> annotations, FunctionConnectionPointDefinitionDto cp, bool inputConstant = false, PlcAccessAttribute access=PlcAccessAttribute.None)
    {
        var type = Map(cp.DataType);
        // Access defaults to None, and the third argument is always an empty string here.
        var vi = VarInfo.New(type, access,"")
            .SetName(varName)
            .SetIsConstant(inputConstant);
        // A derived type needs its type name, so DataTypeNameDerived is read only when Map
        // returned derived; for any other type it is ignored.
        if (type == ItemChoiceType1.derived) vi.SetNameDerivedType(cp.DataTypeNameDerived);
        var sbComment = new StringBuilder();
        // Each annotation ends with a line break, so the comment for annotations a and b is "a",
        // newline, "b", newline; an empty list gives an empty comment.
        foreach (var line in annotations)
        {
            sbComment.AppendLine(line);
        }
        vi.SetComment(sbComment.ToString());
        return vi;
    }



    /// <summary>
    /// Seventeen data types map one-to-one to PLCopen elementary types, with Derived going to the
    /// derived choice; any other value falls through to ANY rather than throwing.
    /// </summary>
    private static ItemChoiceType1 Map(FunctionConnectionDataTypes type)
    {

        switch (type)
        {
            case FunctionConnectionDataTypes.Boolean:
                return ItemChoiceType1.BOOL;
            case FunctionConnectionDataTypes.Byte:
                return ItemChoiceType1.BYTE;
            case FunctionConnectionDataTypes.Dint:
                return ItemChoiceType1.DINT;
            case FunctionConnectionDataTypes.Int:
                return ItemChoiceType1.INT;
            case FunctionConnectionDataTypes.Sint:
                return ItemChoiceType1.SINT;
            case FunctionConnectionDataTypes.String:
                return ItemChoiceType1.@string;
            case FunctionConnectionDataTypes.Lint:
                return ItemChoiceType1.LINT;
            case FunctionConnectionDataTypes.Word:
                return ItemChoiceType1.WORD;
            case FunctionConnectionDataTypes.Udint:
                return ItemChoiceType1.UDINT;
            case FunctionConnectionDataTypes.Uint:
                return ItemChoiceType1.UINT;
            case FunctionConnectionDataTypes.Usint:
                return ItemChoiceType1.USINT;
            case FunctionConnectionDataTypes.Ulint:
                return ItemChoiceType1.ULINT;
            case FunctionConnectionDataTypes.Time:
                return ItemChoiceType1.TIME;
            case FunctionConnectionDataTypes.Real:
                return ItemChoiceType1.REAL;
            case FunctionConnectionDataTypes.Lreal:
                return ItemChoiceType1.LREAL;
            case FunctionConnectionDataTypes.Derived:
                return ItemChoiceType1.derived;
            case FunctionConnectionDataTypes.Dword:
                return ItemChoiceType1.DWORD;
            default:
                return ItemChoiceType1.ANY;
        }
    }
}
