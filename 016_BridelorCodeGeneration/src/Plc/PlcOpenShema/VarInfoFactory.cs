/*
 * Turns function model declarations into VarInfo descriptors for PLCopen XML. Every path ends in
 * one of the Create overloads. Each one maps the model data type through Map, builds the VarInfo
 * with VarInfo.New, adds the derived type name when the type is derived, and writes a description
 * or annotations as a multi-line comment. GetExternalVarsInstance and CreateVariable first ask
 * FunctionVariableHelper for the GVL variable name and FunctionAnnotationHelper for the comment
 * lines.
 */
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

using System;
using System.Collections.Generic;
using System.Text;

using Calsavex.PlcOpen.Definition;

using Bridelor.CodeGeneration.Plc.Function;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

internal static class VarInfoFactory
{
    #region Function Input/Output

    /// <summary>
    /// Create a variable based on the variable declaration
    /// </summary>
    /// <param name="variableDeclaration"></param>
    /// <returns></returns>
    internal static VarInfo Create(VariableDeclarationDto variableDeclaration)
    {
        // Set datatype
        var newType = Map(variableDeclaration.PLCDataType);

        // Create variable info, with name and description
        VarInfo varInfo = VarInfo.New(newType).
            SetName(variableDeclaration.Name);

        // When derived type, set the name of that type
        if (newType == ItemChoiceType1.derived)
            varInfo.SetNameDerivedType(variableDeclaration.DerivedName);


        // Add xml comment element
        var text = new StringBuilder();
        // AppendLine adds a line terminator, so the comment always ends with a newline; a null
        // description yields just the newline.
        text.AppendLine(variableDeclaration.Description);
        varInfo.SetComment(text.ToString());

        return varInfo;
    }
    #endregion

    /// <summary>
    /// Create a varinfo with the correct name for extarnal IO variables as used in function instances.
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="access"></param>
    /// <returns></returns>
    internal static List<VarInfo> GetExternalVarsInstance(CodeGenInfoFunctionInstance instance, PlcAccessAttribute access)
    {
        List<VarInfo> retVal = new();

        //Add input descriptors for connection-points
        foreach (FunctionConnectionPointDefinitionDto cp in instance.Connections)
        {
            // Only connection points whose type equals the well-known ExternalIo id become
            // variables; all others are skipped, so the returned list can be empty.
            if (cp.Type!.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))
            {
                var annotations = FunctionAnnotationHelper.ToAnnotationsForVarExternalIo(cp)!;
                // The name comes from FunctionVariableHelper based on the whole instance object.
                // The variable is never marked constant and carries the caller's access attribute.
                var varInfo = Create(
                    FunctionVariableHelper.GetGvlVariableName(
                        Map(cp.DataType),
                        instance,
                        cp)!,
                        annotations, cp, false, access);
                retVal.Add(varInfo);
            }
        }
        return retVal;
    }

    /// <summary>
    /// Does the same as one loop step of GetExternalVarsInstance, but takes a plain instance name
    /// instead of the instance object and does not check the connection point type.
    /// </summary>
    internal static VarInfo CreateVariable(string instanceName, FunctionConnectionPointDefinitionDto connection, PlcAccessAttribute access)
    {
        var annotations = FunctionAnnotationHelper.ToAnnotationsForVarExternalIo(connection)!;
        return Create(
            FunctionVariableHelper.GetGvlVariableName(
                Map(connection.DataType),
                instanceName,
                connection)!,
                annotations, connection, false, access);
    }

    /// <summary>
    /// Uses the connection point's own name as the variable name, with access left at None.
    /// </summary>
    internal static VarInfo Create(List<string> annotations, FunctionConnectionPointDefinitionDto cp, bool inputConstant = false)
    {

        return Create(cp.Name, annotations, cp, inputConstant);
    }

    /// <summary>
    /// Central builder for connection points. VarInfo.New routes STRING through VarInfo.String, so
    /// strings get the default length of 80. Derived types also receive the connection point's
    /// derived type name. Each annotation becomes one comment line.
    /// </summary>
    internal static VarInfo Create(string varName, List<string> annotations, FunctionConnectionPointDefinitionDto cp, bool inputConstant = false, PlcAccessAttribute access = PlcAccessAttribute.None)
    {
        // Set datatype
        ItemChoiceType1 selectedType = Map(cp.DataType);

        // Create variable info, with name and description
        VarInfo varInfo = VarInfo.New(selectedType, access).
            SetName(varName)
          .SetIsConstant(inputConstant);

        // When derived type, set the name of that type
        if (selectedType == ItemChoiceType1.derived)
            varInfo.SetNameDerivedType(cp.DataTypeNameDerived);

        // Add xml comment element
        var text = new StringBuilder();
        // Example: annotations [a, b] give the comment "a", newline, "b", newline; an empty list
        // gives an empty comment.
        foreach (string s in annotations)
        {
            text.AppendLine(s);
        }

        varInfo.SetComment(text.ToString());

        return varInfo;
    }

    /// <summary>
    /// Map the input type to the output type
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private static ItemChoiceType1 Map(FunctionConnectionDataTypes type)
    {
        // Each listed model data type maps to the PLCopen type of the same name.
        switch (type)
        {
            case FunctionConnectionDataTypes.BYTE:
                return ItemChoiceType1.BYTE;

            case FunctionConnectionDataTypes.INT:
                return ItemChoiceType1.INT;

            case FunctionConnectionDataTypes.DINT:
                return ItemChoiceType1.DINT;

            case FunctionConnectionDataTypes.WORD:
                return ItemChoiceType1.WORD;

            case FunctionConnectionDataTypes.REAL:
                return ItemChoiceType1.REAL;

            case FunctionConnectionDataTypes.STRING:
                return ItemChoiceType1.STRING;

            case FunctionConnectionDataTypes.DWORD:
                return ItemChoiceType1.DWORD;

            case FunctionConnectionDataTypes.UDINT:
                return ItemChoiceType1.UDINT;

            case FunctionConnectionDataTypes.UINT:
                return ItemChoiceType1.UINT;

            case FunctionConnectionDataTypes.SINT:
                return ItemChoiceType1.SINT;

            case FunctionConnectionDataTypes.LREAL:
                return ItemChoiceType1.LREAL;

            case FunctionConnectionDataTypes.USINT:
                return ItemChoiceType1.USINT;

            case FunctionConnectionDataTypes.TIME:
                return ItemChoiceType1.TIME;
            case FunctionConnectionDataTypes.LINT:
                return ItemChoiceType1.LINT;
            case FunctionConnectionDataTypes.BOOL:
                return ItemChoiceType1.BOOL;
            case FunctionConnectionDataTypes.derived:
                return ItemChoiceType1.derived;
            case FunctionConnectionDataTypes.ULINT:
                return ItemChoiceType1.ULINT;
            // Any unlisted value returns default(ItemChoiceType1), the enum's zero member, without
            // raising an error.
            default:
                return default;
        }
    }
}
