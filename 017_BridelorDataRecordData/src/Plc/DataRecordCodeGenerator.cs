/*
 * Generates a PLC Open project for data recording. Generate builds a program, two structs, an
 * enum, three string-helper functions and two function blocks. It registers each one with a
 * project builder and places the same nine objects in a single Data_Record folder. The private
 * helpers emit Structured Text line by line through CodeBuilder, and the generated objects refer
 * to each other by name; for example, ToCsvFileName calls GuidToString. The target system decides
 * the variable attributes and, in GuidToString, which memory-copy call is emitted.
 */
using Bridelor.CodeGeneration.CodeGeneration;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;
using System;

namespace Bridelor.DataRecord.Data.Plc
{
    public static class DataRecordCodeGenerator
    {
        /// <summary>
        /// Returns a result marked valid with an empty message; nothing in this method reports a
        /// failure itself.
        /// </summary>
        public static CodeGenerationResult<project> Generate(PlcSettings settings)
        {
            // A single version object, the studio version the caller sets, is shared by every
            // generated element so that they all carry the same version information.
            var version = settings.SequenceData.Version;
            var builder = ProjectBuilder.New(version);

            // The record program and the two function blocks come from other generators, which
            // receive the same version and target model.
            var dataRecordProgram = DataRecordSequences.CreateRecordProgram(settings.SequenceData, version, settings.TargetSystemModel);
            var bufferInfo = CreateTypeBufferInfo(version, settings.TargetSystemModel);
            var sequenceEvent = CreateTypeSequenceEvent(version, settings.TargetSystemModel);
            var logEventEnum = CreateSequenceLogEventTypeEnum(version);
            var guidCreateFunction = CreateGuidToStringFunction(version, settings.TargetSystemModel);
            var timeStampFunction = CreateTimeStampMsToStringNameFunction(version);
            var csvNameFunction = CreateToCsvFileNameFunction(version);
            var fsBlock = CsvFileWriter.CreateSequenceCsvWriterFunctionBlock(version, settings.TargetSystemModel);
            var evBlock = EventRecorderSequences.CreateSequenceEventRecorderFunctionBlock(version);

            // Each object is added twice, once to the project content here and once to the folder
            // below, so that it appears both in the project and in the Data_Record folder tree.
            builder.Add(dataRecordProgram);
            builder.Add(bufferInfo);
            builder.Add(sequenceEvent);
            builder.Add(logEventEnum);
            builder.Add(guidCreateFunction);
            builder.Add(timeStampFunction);
            builder.Add(csvNameFunction);
            builder.Add(fsBlock);
            builder.Add(evBlock);

            var projectFolder = FolderBuilder.New("Data_Record");
            projectFolder.AddObject(dataRecordProgram);
            projectFolder.AddObject(bufferInfo);
            projectFolder.AddObject(sequenceEvent);
            projectFolder.AddObject(logEventEnum);
            projectFolder.AddObject(guidCreateFunction);
            projectFolder.AddObject(timeStampFunction);
            projectFolder.AddObject(csvNameFunction);
            projectFolder.AddObject(fsBlock);
            projectFolder.AddObject(evBlock);

            // The project gets exactly one top-level folder, converted to PLC Open XML before the
            // project is built.
            builder.SetProjectFolderStructure(new[] { projectFolder.ToPlcOpenXml() });

            return PlcCodeGenerationResult<project>
                .Valid(builder.Build(), "");
        }

        private static DataTypeBuilder CreateTypeBufferInfo(Version version, TargetSystemModel targetSystem)
        {
            // The attribute depends on the target system, so both struct generators emit members
            // with target-specific access attributes.
            var attr = PlcHelper.GetAttribute(targetSystem);
            var dataType = DataTypeBuilder.Struct("Buffer_RW_Info");

            var structVars = VariableListBuilder.New("DataRecordSequences");
            structVars.AddVariable(VarInfo.Dint(attr).SetName("diWriteIndex"));
            // The struct pairs a DINT write index with a byte array sized for one GUID.
            structVars.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, attr).SetName("aId"));

            dataType.SetVersionInfo(version);
            dataType.AddVariableDeclaration(structVars);

            return dataType;
        }

        private static DataTypeBuilder CreateTypeSequenceEvent(Version version, TargetSystemModel targetSystem)
        {
            var attr = PlcHelper.GetAttribute(targetSystem);
            var dataType = DataTypeBuilder.Struct("ST_SeqEvent");

            var structVars = VariableListBuilder.New("DataRecordSequences");
            // Members are declared by type name only. E_LogEventType_SEQ must match the enum name
            // generated below, or the field type will not resolve.
            structVars.AddVariable(VarInfo.Derived("stMonitoringTimeStamp", attr).SetName("TimeStamp"));
            structVars.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, attr).SetName("aId"));
            structVars.AddVariable(VarInfo.Derived("E_LogEventType_SEQ", attr).SetName("iLogEventType"));
            structVars.AddVariable(VarInfo.Dint(attr).SetName("Info1"));
            structVars.AddVariable(VarInfo.Dint(attr).SetName("Info2"));

            dataType.SetVersionInfo(version);
            dataType.AddVariableDeclaration(structVars);

            return dataType;
        }

        private static TypeEnumBuilder CreateSequenceLogEventTypeEnum(Version version)
        {
            var enumType = TypeEnumBuilder.Enum("E_LogEventType_SEQ");
            enumType.SetVersionInfo(version);

            // Values are given explicitly as the strings 0 to 9, so reordering these calls does
            // not renumber the members.
            enumType.AddValue("None", "0");
            enumType.AddValue("StepChange", "1");
            enumType.AddValue("ModeChange", "2");
            enumType.AddValue("SequenceCheck", "3");
            enumType.AddValue("Interlock", "4");
            enumType.AddValue("MonitoringCheck", "5");
            enumType.AddValue("Paircheck", "6");
            enumType.AddValue("StepTimeOut", "7");
            enumType.AddValue("ManualPB", "8");
            enumType.AddValue("MXIC", "9");

            return enumType;
        }

        private static PouBuilder CreateGuidToStringFunction(Version version, TargetSystemModel targetSystem)
        {
            // The function returns a STRING holding the input GUID bytes rendered as 32
            // characters, two per byte.
            var function = PouBuilder.Function("GuidToString", PlcOpenSimpleDataTypes.STRING);
            // Unlike the struct generators, the functions use a fixed access attribute rather than
            // one derived from the target system.
            var attribute = PlcAccessAttribute.SymbolReadWriteOpcDefault;
            function.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(attribute));

            //input parameters
            var inputs = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);
            inputs.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, attribute).SetName("aValue"));

            //local variables
            var localVariables = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);
            // abHexLookup has one entry for each possible 4-bit value, so any nibble from 0 to 15
            // indexes it directly.
            localVariables.AddVariable(VarInfo.ArrayOfByte(16, attribute).SetName("abHexLookup")
                .SetInitValue("[16#30, 16#31, 16#32, 16#33, 16#34, 16#35, 16#36, 16#37, 16#38, 16#39, 16#41, 16#42, 16#43, 16#44, 16#45, 16#46]"));
            // The buffer holds 33 bytes: 32 characters plus a terminating zero at index 32. That
            // matches the storage of the STRING(32) it is copied into.
            localVariables.AddVariable(VarInfo.ArrayOfByte(33, attribute).SetName("abGuidHexBuf"));
            localVariables.AddVariable(VarInfo.String(32, attribute).SetName("sGuidAsString"));
            localVariables.AddVariable(VarInfo.Int(attribute).SetName("iGuidByte"));

            function.AddVariables(inputs);
            function.AddVariables(localVariables);

            var code = CodeBuilder.New();
            code.AppendLine("iGuidByte := 0;");
            code.AppendLine("FOR iGuidByte := 0 TO 15 DO");
            // For byte i, the high nibble goes to position 2*i and the low nibble to 2*i+1. Byte 0
            // fills slots 0 and 1, and byte 15 fills slots 30 and 31. The loop reads indices 0 to
            // 15, so aValue must provide 16 bytes.
            code.Indent().AppendLine("abGuidHexBuf[2 * iGuidByte] := abHexLookup[SHR(aValue[iGuidByte], 4) AND 16#0F];");
            code.Indent().AppendLine("abGuidHexBuf[2 * iGuidByte + 1] := abHexLookup[aValue[iGuidByte] AND 16#0F];");
            code.AppendLine("END_FOR;");
            code.AppendLine("");
            // The zero byte terminates the copied string so that it ends after exactly 32
            // characters.
            code.AppendLine("abGuidHexBuf[32] := 0;");
            code.AppendLine("sGuidAsString := '';");

            // TwinCAT targets get MEMCPY and all other targets get SysMemCpy. Both copy the 33
            // buffer bytes straight into the string's memory.
            if (PlcHelper.IsTwinCat(targetSystem))
            {
                code.AppendLine("MEMCPY(ADR(sGuidAsString), ADR(abGuidHexBuf[0]), 33);");
            }
            else
            {
                code.AppendLine("SysMemCpy(ADR(sGuidAsString), ADR(abGuidHexBuf[0]), 33);");
            }

            code.AppendLine("");
            code.AppendLine("GuidToString := sGuidAsString;");
            code.AppendLine("");
            code.AppendLine("");

            function.SetCodeElement(code);

            // A new object id is drawn on every call, so each generation run gives these functions
            // different ids.
            function.SetObjectId(Guid.NewGuid());
            function.SetVersionInfo(version);

            return function;
        }

        private static PouBuilder CreateTimeStampMsToStringNameFunction(Version version)
        {
            // The function formats a timestamp struct as the date-time text followed by a dot and
            // three millisecond digits.
            var function = PouBuilder.Function("TimeStampMsToString", PlcOpenSimpleDataTypes.STRING);
            var attribute = PlcAccessAttribute.SymbolReadWriteOpcDefault;
            function.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(attribute));

            //input parameters
            var inputs = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);
            inputs.AddVariable(VarInfo.Derived("stMonitoringTimeStamp", attribute).SetName("TimeStamp"));

            //local variables
            var localVariables = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);
            localVariables.AddVariable(VarInfo.String(30, attribute).SetName("sDtRaw"));
            localVariables.AddVariable(VarInfo.String(30, attribute).SetName("sTimestamp"));
            localVariables.AddVariable(VarInfo.Dint(attribute).SetName("diTodMs"));

            function.AddVariables(inputs);
            function.AddVariables(localVariables);

            var code = CodeBuilder.New();
            code.AppendLine("");
            code.AppendLine("sDtRaw := DT_TO_STRING(TimeStamp.dtTimeStamp);");
            // MID takes 19 characters starting at position 4, which drops the first three
            // characters of the DT_TO_STRING output.
            code.AppendLine("sTimestamp := MID(sDtRaw, 19, 4);");
            code.AppendLine("");
            // The millisecond part comes from the time-of-day field, taken as milliseconds since
            // midnight modulo 1000, so it is always 0 to 999.
            code.AppendLine("diTodMs := TO_DINT(TimeStamp.todTimeStamp) MOD 1000;");
            code.AppendLine("sTimestamp := CONCAT(sTimestamp, '.');");
            // Zero padding keeps three digits: 7 becomes .007, 45 becomes .045, and 123 stays
            // .123.
            code.AppendLine("IF diTodMs < 10 THEN");
            code.AppendLine("	sTimestamp := CONCAT(sTimestamp, '00');");
            code.AppendLine("ELSIF diTodMs < 100 THEN");
            code.AppendLine("	sTimestamp := CONCAT(sTimestamp, '0');");
            code.AppendLine("END_IF");
            code.AppendLine("sTimestamp := CONCAT(sTimestamp, DINT_TO_STRING(diTodMs));");
            code.AppendLine("");
            code.AppendLine("TimeStampMsToString := sTimestamp;");
            code.AppendLine("");

            function.SetCodeElement(code);

            function.SetObjectId(Guid.NewGuid());
            function.SetVersionInfo(version);

            return function;
        }

        private static PouBuilder CreateToCsvFileNameFunction(Version version)
        {
            // The function builds a file name from a prefix, a GUID rendered as text and a file
            // number.
            var function = PouBuilder.Function("ToCsvFileName", PlcOpenSimpleDataTypes.STRING);
            var attribute = PlcAccessAttribute.SymbolReadWriteOpcDefault;
            function.AddInterfaceAttributes(PlcOpenAttributeHelper.GetAttributesSymbolAccess(attribute));

            //input parameters
            var inputs = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);
            // The prefix is declared as STRING(3), so longer prefixes passed in are limited to
            // that length.
            inputs.AddVariable(VarInfo.String(3, attribute).SetName("sFilePrefix"));
            inputs.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, attribute).SetName("aId"));
            inputs.AddVariable(VarInfo.Dint(attribute).SetName("iFileNo"));

            //local variables
            var localVariables = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);
            localVariables.AddVariable(VarInfo.String(32, attribute).SetName("sGuidAsString"));
            localVariables.AddVariable(VarInfo.String(255, attribute).SetName("sFileName"));
            localVariables.AddVariable(VarInfo.Dint(attribute).SetName("diTodMs"));

            function.AddVariables(inputs);
            function.AddVariables(localVariables);

            var code = CodeBuilder.New();
            // This call relies on the generated GuidToString function, which Generate adds to the
            // same project.
            code.AppendLine("sGuidAsString := GuidToString(aId);");
            code.AppendLine("");
            code.AppendLine("sFileName := CONCAT(sFilePrefix, '_');");
            code.AppendLine("sFileName := CONCAT(sFileName, sGuidAsString);");
            code.AppendLine("sFileName := CONCAT(sFileName, '_');");
            // With prefix SEQ and file number 5, the result is SEQ_, then the 32-character GUID
            // text, then _5.csv. That is 3+1+32+1+1+4 = 42 characters, well within the
            // 255-character sFileName.
            code.AppendLine("sFileName := CONCAT(sFileName, DINT_TO_STRING(iFileNo));");
            code.AppendLine("sFileName := CONCAT(sFileName, '.csv');");
            code.AppendLine("");
            code.AppendLine("ToCsvFileName := sFileName;");
            code.AppendLine("");

            function.SetCodeElement(code);

            function.SetObjectId(Guid.NewGuid());
            function.SetVersionInfo(version);

            return function;
        }
    }
}
