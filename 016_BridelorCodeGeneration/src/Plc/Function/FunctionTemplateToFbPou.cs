/*
 * Turns function templates and compositions into PLCopen function block POUs and into declaration
 * text. Connection points are sorted into four variable lists by kind: local, input, output and
 * in-out, where in-out holds only ExternalIo points. The builders always add these lists in that
 * order. Template inputs may also gain interface struct variables from the template's flags. Each
 * POU receives the source code unchanged, the given version and an "InterfaceAsPlainText" add-data
 * entry rendered by FunctionParseHelper.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using System.Text;

namespace Bridelor.CodeGeneration.Plc.Function
{
    public static class FunctionTemplateToFbPou
    {
        /// <summary>
        /// Unlike FunctionParseHelper, every section is written even when empty, as a bare header
        /// and END_VAR. The text comes from the built VarInfo lists, so it includes interface
        /// struct inputs and the separate in and out names of zone in-out points, each line
        /// indented four spaces as "name : type;".
        /// </summary>
        public static string GetVariableDeclarationsFunctionBlock(FunctionTemplateDto template)
        {
            var localVars = CreateLocalVars(template.ConnectionPoints).Build();
            var inputVars = CreateInputVars(template).Build();
            var outputVars = CreateOutputVars(template.ConnectionPoints).Build();
            var inoutVars = CreateInOutputVars(template.ConnectionPoints).Build();

            var tab = "    ";

            var content = new StringBuilder();
            content.AppendLine($"FUNCTION_BLOCK {template.Name}");
            content.AppendLine($"VAR_INPUT");
            foreach (var variable in inputVars)
            {
                content.AppendLine($"{tab}{variable.Name} : {FormatDataType(variable)};");
            }
            content.AppendLine($"END_VAR");
            content.AppendLine($"VAR_OUTPUT");
            foreach (var variable in outputVars)
            {
                content.AppendLine($"{tab}{variable.Name} : {FormatDataType(variable)};");
            }
            content.AppendLine($"END_VAR");
            content.AppendLine($"VAR_IN_OUT");
            foreach (var variable in inoutVars)
            {
                content.AppendLine($"{tab}{variable.Name} : {FormatDataType(variable)};");
            }
            content.AppendLine($"END_VAR");
            content.AppendLine($"VAR");
            foreach (var variable in localVars)
            {
                content.AppendLine($"{tab}{variable.Name} : {FormatDataType(variable)};");
            }
            content.AppendLine($"END_VAR");

            return content.ToString();
        }

        private static string FormatDataType(VarInfo variable)
        {
            // Derived variables print their derived type name, for example "stGlobalIf :
            // stGlobalInterface"; every other kind prints its ItemChoiceType1 member name as is.
            if (variable.DataType == Calsavex.PlcOpen.Definition.ItemChoiceType1.derived)
            {
                return variable.NameDerivedType;
            }

            return variable.DataType.ToString();
        }

        /// <summary>
        /// Returns new, unbuilt lists in the same order the POU builders add them: local, input,
        /// output, in-out.
        /// </summary>
        public static List<VariableListBuilder> GetVariables(FunctionTemplateDto template)
        {
            var result = new List<VariableListBuilder>
            {
                (CreateLocalVars(template.ConnectionPoints)),
                (CreateInputVars(template)),
                (CreateOutputVars(template.ConnectionPoints)),
                (CreateInOutputVars(template.ConnectionPoints))
            };

            return result;
        }

        internal static PouBuilder GenerateTemplatePouBuilder(FunctionTemplateDto template, Version versionGarreZa)
        {            
            var builder = PouBuilder.FunctionBlock(template.Name);
            builder.AddVariables(CreateLocalVars(template.ConnectionPoints));
            builder.AddVariables(CreateInputVars(template));            
            builder.AddVariables(CreateOutputVars(template.ConnectionPoints));            
            builder.AddVariables(CreateInOutputVars(template.ConnectionPoints));
            var code = CodeBuilder.New();
            code.Append(template.SourceCode);                     
            builder.SetCodeElement(code);
            // The add-data text is rendered from template.ConnectionPoints alone and sorts points
            // by their Type, so it omits the stGlobalIf, stHwzIf and stSeqIf inputs added above.
            builder.AddAddData(CreateAddData(template.Name, template.ConnectionPoints.ToList()));
            builder.SetVersionInfo(versionGarreZa);

            return builder;
        }

        /// <summary>
        /// Returns the finished PLCopen XML POU for the template.
        /// </summary>
        public static Calsavex.PlcOpen.Definition.projectTypesPou GenerateTemplatePou(FunctionTemplateDto template, Version versionGarreZa)
        {
            var builder = GenerateTemplatePouBuilder(template, versionGarreZa);
            return builder.ToPlcOpenXml();
        }

        /// <summary>
        /// Compositions take their inputs from connection points only, with no interface struct
        /// variables. For every receiver whose interface is found in functionInterfaces, that
        /// interface's points are copied with the receiver name as a prefix, and their ExternalIo
        /// points become one extra in-out list per receiver. Receivers whose interface is not in
        /// the dictionary are skipped.
        /// </summary>
        internal static PouBuilder GenerateCompositionTemplatePouBuilder(FunctionCompositionDto template, Dictionary<FunctionInterfaceId, FunctionInterfaceDto> functionInterfaces, Version versionGarreZa)
        {
            var builder = PouBuilder.FunctionBlock(template.Name);
            builder.AddVariables(CreateLocalVars(template.ConnectionPoints));
            builder.AddVariables(CreateInputVars(template.ConnectionPoints));
            builder.AddVariables(CreateOutputVars(template.ConnectionPoints));
            builder.AddVariables(CreateInOutputVars(template.ConnectionPoints));

            var connectsPointsToBezel = new List<FunctionConnectionPointDefinitionDto>();

            foreach (var receiver in template.Receivers)
            {
                if (functionInterfaces.ContainsKey(receiver.FunctionInterface))
                {
                    var variableConfigGroup = functionInterfaces[receiver.FunctionInterface].ConnectionPoints.ToList();

                    // Example: receiver "Conv1" with interface point "bRun" gives "Conv1_bRun",
                    // which keeps apart the points of two receivers that share one interface.
                    var varPrefix = receiver.Name + "_";
                    var addPrefix = FunctionVariableHelper.AddPrefixToConnectionPoints(varPrefix, variableConfigGroup);
                    connectsPointsToBezel.AddRange(addPrefix);
                    var inoutBuilder = CreateInOutputVars(addPrefix);
                    builder.AddVariables(inoutBuilder);
                }                    
            }
            var code = CodeBuilder.New();
            code.Append(template.SourceCode);            
            builder.SetCodeElement(code);
            // The add-data text describes only the prefixed receiver points gathered above, not
            // the composition's own connection points.
            builder.AddAddData(CreateAddData(template.Name, connectsPointsToBezel));
            builder.SetVersionInfo(versionGarreZa);

            return builder;
        }

        private static VariableListBuilder CreateLocalVars(IEnumerable<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var varList = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);

            foreach (var connection in connectionPoints)
            {
                // Only points whose Type is Local are taken.
                if (connection.Type.Equals(WellKnownFunctionConnectionPointTypeId.Local))
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarLocal(), connection, false);
                    varList.AddVariable(variable);
                }
            }

            return varList;
        }

        private static VariableListBuilder CreateInputVars(IEnumerable<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var varList = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);

            foreach (var connection in connectionPoints)
            {
                // The branches are checked in order and the first match wins, so a point is added
                // to the inputs at most once.
                if (connection.IsParameterIn())
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarParameterIn(), connection, true);
                    varList.AddVariable(variable);
                }
                else if (connection.IsZoneInOut())
                {
                    // A zone in-out point is added here under the name in its VariableNameIn
                    // property. CreateOutputVars adds the same point again under VariableNameOut,
                    // so it appears once in each direction.
                    var variable = VarInfoFactory.Create(connection.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameIn), connection.ToAnnotationsForZoneInOut(), connection, false, PlcAccessAttribute.None);
                    varList.AddVariable(variable);
                }
                else if (connection.IsZoneOut())
                {
                    // HMI -> Zone
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForZoneOut(), connection, false);
                    varList.AddVariable(variable);
                }

            }

            return varList;
        }

        /// <summary>
        /// The flags append fixed derived-type inputs after the connection point inputs: stGlobalIf
        /// of stGlobalInterface, stHwzIf of stHardwareZoneInterface and stSeqIf of
        /// stSequenceInterface.
        /// </summary>
        private static VariableListBuilder CreateInputVars(FunctionTemplateDto template)
        {
            var varList = CreateInputVars(template.ConnectionPoints);

            if (template.UseGlobalIf)
            {
                var variable = VarInfo.New(Calsavex.PlcOpen.Definition.ItemChoiceType1.derived).SetName("stGlobalIf").SetNameDerivedType("stGlobalInterface");
                varList.AddVariable(variable);
            }

            if (template.UseHwzIf)
            {
                var variable = VarInfo.New(Calsavex.PlcOpen.Definition.ItemChoiceType1.derived).SetName("stHwzIf").SetNameDerivedType("stHardwareZoneInterface");
                varList.AddVariable(variable);
            }

            if (template.UseSequenceIf)
            {
                var variable = VarInfo.New(Calsavex.PlcOpen.Definition.ItemChoiceType1.derived).SetName("stSeqIf").SetNameDerivedType("stSequenceInterface");
                varList.AddVariable(variable);
            }
            
            return varList;
        }

        private static VariableListBuilder CreateOutputVars(IEnumerable<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var varList = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Output);

            // Zone -> HMI
            foreach (var connection in connectionPoints)
            {
                // As with inputs, the first matching check decides; Cmz points are tested before
                // zone and parameter outputs.
                if (connection.IsCmz())
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarCmz(), connection, false);
                    varList.AddVariable(variable);
                }
                else if (connection.IsZoneInOut())
                {
                    var variable = VarInfoFactory.Create(connection.Get<string>(WellKnownFunctionConnectionPointPropertyKeys.VariableNameOut), connection.ToAnnotationsForZoneInOut(), connection, false, PlcAccessAttribute.None);
                    varList.AddVariable(variable);
                }
                else if (connection.IsZoneIn())
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarZoneIn(), connection, false);
                    varList.AddVariable(variable);
                }
                else if (connection.IsParameterOut())
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarParameterOut(), connection, false);
                    varList.AddVariable(variable);
                }

            }            

            return varList;
        }
        
        private static VariableListBuilder CreateInOutputVars(FunctionTemplateDto template)
        {            
            return CreateInOutputVars(template.ConnectionPoints);
        }

        private static VariableListBuilder CreateInOutputVars(IReadOnlyList<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var varList = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.InOutput);
            // The in-out list consists solely of the ExternalIo points collected by
            // GetExternalVars.
            varList.AddVariables(GetExternalVars(connectionPoints));
            
            return varList;
        }

        /// <summary>
        /// Keeps only points whose Type is ExternalIo and builds one VarInfo for each in their
        /// original order. An empty list is returned when there are none.
        /// </summary>
        internal static List<VarInfo> GetExternalVars(IEnumerable<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var externalVars = new List<VarInfo>();
            foreach (var connection in connectionPoints)
            {
                if (connection.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo))
                {
                    var variable = VarInfoFactory.Create(connection.ToAnnotationsForVarExternalIo(), connection, false);
                    externalVars.Add(variable);
                }                
            }

            return externalVars;
        }

        /// <summary>
        /// Produces a single add-data entry named "InterfaceAsPlainText" whose content is the
        /// plain-text interface wrapped in a comment element, with handleUnknown set to
        /// implementation.
        /// </summary>
        private static Calsavex.PlcOpen.Definition.addDataData[] CreateAddData(string name, List<FunctionConnectionPointDefinitionDto> connectionPoints)
        {
            var addData = new List<Calsavex.PlcOpen.Definition.addDataData>();

            string interfaceTextContent = FunctionParseHelper.GetFunctionBlockInterfaceFromConnections(name, connectionPoints, false);

            var addDataAsText = ShemaElementHelper.CreateAddDataElement("InterfaceAsPlainText", ShemaElementHelper.CreateCommentElement(interfaceTextContent),
                    Calsavex.PlcOpen.Definition.addDataDataHandleUnknown.implementation);
            addData.Add(addDataAsText);

            return addData.ToArray();
        }
    }
}
