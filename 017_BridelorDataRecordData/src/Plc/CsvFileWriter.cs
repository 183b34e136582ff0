/*
 * Generates a PLCopen function block that writes a range of sequence events from a caller-supplied
 * array into a CSV file. The generated structured text is a CASE state machine that advances one
 * step per call. CreateSequenceCsvWriterFunctionBlock declares the interface and locals, builds
 * the body from fixed text plus the CodePart helpers, and attaches the M_Reset method from
 * CreateResetMethodWriter. Each helper emits one state's code and branches on PlcHelper.IsTwinCat,
 * choosing either the TwinCAT file blocks with MEMCPY or the FILE library with SysMemCpy. At run
 * time the states share aCsvBuffer, diCsvLen, lastIndex, diIndex and hFile: lines fill the buffer,
 * the buffer is appended to the file, and this repeats until diUpperWriteIndex is passed.
 */
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Types;

using System;

namespace Bridelor.DataRecord.Data.Plc
{
	internal static class CsvFileWriter
	{
		/// <summary>
		/// Returns the builder for the whole function block, with its variable sections, body and
		/// M_Reset method. Because targetSystem is read here and in every CodePart call, one call
		/// always yields text for a single runtime family.
		/// </summary>
		internal static PouBuilder CreateSequenceCsvWriterFunctionBlock(
			Version version,
			TargetSystemModel targetSystem)
		{
			PouBuilder builder = PouBuilder.FunctionBlock("FB_SequenceCsvWriter");

			// The same no-attribute symbol access setting is used for the interface and for every
			// variable below.
			var IecSymAccess = PlcOpenAttributeHelper.GetAttributesSymbolAccess(PlcAccessAttribute.NoAttribute);

			builder.AddInterfaceAttributes(IecSymAccess);

			VariableListBuilder VariableListInputVar = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Input);

			VariableListInputVar.AddVariable(VarInfo.Bool(PlcAccessAttribute.NoAttribute).SetName("xEnable"));

			// The run's identifier, as GuidByteSize raw bytes. It is passed to ToCsvFileName for
			// the file name and to GuidToString for every CSV line.
			VariableListInputVar.AddVariable(VarInfo.ArrayOfByte(CodeGenerationConstants.GuidByteSize, PlcAccessAttribute.NoAttribute).SetName("aId"));

			VariableListInputVar.AddVariable(VarInfo.String(255, PlcAccessAttribute.NoAttribute, "").SetName("sTargetFolderPath"));

			// Inclusive upper bound of the events to write. The lines loop runs up to and
			// including this index, and the close step compares diIndex with it to decide whether
			// another chunk is needed.
			VariableListInputVar.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute).SetName("diUpperWriteIndex"));

			// Passed unchanged to ToCsvFileName, so different values give different file names for
			// the same aId.
			VariableListInputVar.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute).SetName("iFileNo"));

			VariableListBuilder VariableListInputConfig = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.InOutput);

			// In-out variable-length array of ST_SeqEvent read in place from the caller. The body
			// uses its TimeStamp, iLogEventType, Info1 and Info2 fields and LOWER_BOUND, so the
			// caller must keep the array unchanged while a run is active.
			VariableListInputConfig.AddVariable(VarInfo.ArrayDerivedPointer("ST_SeqEvent", PlcAccessAttribute.NoAttribute)
				.SetName("aEventBuffer"));

			VariableListBuilder VariableListOutput = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Output);

			VariableListOutput.AddVariable(VarInfo.Bool(PlcAccessAttribute.NoAttribute).SetName("xBusy"));
			VariableListOutput.AddVariable(VarInfo.Bool(PlcAccessAttribute.NoAttribute).SetName("xFileOpen"));

			VariableListOutput.AddVariable(VarInfo.Bool(PlcAccessAttribute.NoAttribute).SetName("xError"));
			VariableListOutput.AddVariable(VarInfo.Bool(PlcAccessAttribute.NoAttribute).SetName("xFinished"));

			// Counts completed runs, not file operations. A run split into several chunks still
			// reaches STEP_FINISHED only once, so it adds one.
			VariableListOutput.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute).SetName("diFilesWritten"));
			// Receives nErrId or eError from whichever file block failed. M_Reset sets it back to
			// 0.
			VariableListOutput.AddVariable(VarInfo.Udint(PlcAccessAttribute.NoAttribute).SetName("xErrorId"));

			// The step numbers only need to be distinct, because CASE matches iStep by value. The
			// order of the branches in the generated text does not have to follow the numbering.
			VariableListBuilder VariableListLocalConstant = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.LocalConstant);
			// CSV buffer length
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("CSV_BUFFER_LENGTH").SetInitValue(16383));

			// Steps:
			// 1. Idle/init
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_IDLE").SetInitValue(1));
			// 2. FileOpen
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_FILE_OPEN").SetInitValue(2));
			// 3. Csv header
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_BUILD_CSV_HEADER").SetInitValue(3));
			// 4. Csv lines
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_BUILD_CSV_LINES").SetInitValue(4));
			// 5. FileWrite
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_FILE_WRITE").SetInitValue(5));
			// 6. FileClose
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_FILE_CLOSE").SetInitValue(6));
			// 7. Finished
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_FINISHED").SetInitValue(7));
			// 8. Error
			VariableListLocalConstant.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetIsConstant(true).SetName("STEP_ERROR").SetInitValue(8));

			// All locals keep their values between calls. The state machine depends on this to
			// carry iStep, the buffer fill level and the loop position from one cycle to the next.
			VariableListBuilder VariableListLocalVar = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.Local);

			VariableListLocalVar.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetName("iStep").SetInitValue("STEP_IDLE"));

			// File name as string
			VariableListLocalVar.AddVariable(VarInfo.String(80, PlcAccessAttribute.NoAttribute, "")
				.SetName("sFileName"));

			// TwinCAT targets use the FB_File* blocks with a UINT handle. Every
			// other runtime uses the FILE library with a CAA.HANDLE, and each CodePart method must
			// branch the same way.
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				// File operations (standard function blocks)
				VariableListLocalVar.AddVariable(VarInfo.Derived("FB_FileOpen", PlcAccessAttribute.NoAttribute, "")
				.SetName("fbFileOpen"));
				VariableListLocalVar.AddVariable(VarInfo.Derived("FB_FileWrite", PlcAccessAttribute.NoAttribute, "")
					.SetName("fbFileWrite"));
				VariableListLocalVar.AddVariable(VarInfo.Derived("FB_FileClose", PlcAccessAttribute.NoAttribute, "")
					.SetName("fbFileClose"));
				// On TwinCAT the handle is a plain UINT. Both the error step and M_Reset treat 0
				// as meaning no file is open.
				VariableListLocalVar.AddVariable(VarInfo.Uint(PlcAccessAttribute.NoAttribute)
				.SetName("hFile"));


			}
			else
			{
				// File Open File
				VariableListLocalVar.AddVariable(VarInfo.Derived("FILE.Open", PlcAccessAttribute.NoAttribute, "")
			.SetName("fbFileOpen"));

				// File write
				VariableListLocalVar.AddVariable(VarInfo.Derived("FILE.Write", PlcAccessAttribute.NoAttribute, "")
					.SetName("fbFileWrite"));
				// File close
				VariableListLocalVar.AddVariable(VarInfo.Derived("FILE.Close", PlcAccessAttribute.NoAttribute, "")
					.SetName("fbFileClose"));

				// Handle
				VariableListLocalVar.AddVariable(VarInfo.Derived("CAA.HANDLE", PlcAccessAttribute.NoAttribute, "")
					.SetName("hFile"));


			}



			// Full file path as string
			VariableListLocalVar.AddVariable(VarInfo.String(255, PlcAccessAttribute.NoAttribute, "")
				.SetName("sFullFilePath"));

			// Fixed-size CSV buffer (16 KiB)
			VariableListLocalVar.AddVariable(VarInfo.ArrayOfByte(16384, PlcAccessAttribute.NoAttribute)
				.SetName("aCsvBuffer"));

			// Current CSV length
			VariableListLocalVar.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute)
				.SetName("diCsvLen"));


			// GUID as string
			VariableListLocalVar.AddVariable(VarInfo.String(32, PlcAccessAttribute.NoAttribute, "")
				.SetName("sGuidAsString"));

			// Temporary line string buffer
			VariableListLocalVar.AddVariable(VarInfo.String(255, PlcAccessAttribute.NoAttribute, "")
				.SetName("sLine"));

			// Current line length
			VariableListLocalVar.AddVariable(VarInfo.Int(PlcAccessAttribute.NoAttribute)
				.SetName("iLineLen"));

			// Formatted timestamp
			VariableListLocalVar.AddVariable(VarInfo.String(30, PlcAccessAttribute.NoAttribute, "")
				.SetName("sTimestamp"));

			// Loop index
			VariableListLocalVar.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute)
				.SetName("diIndex"));

			// Last maintained entry
			VariableListLocalVar.AddVariable(VarInfo.Dint(PlcAccessAttribute.NoAttribute)
				.SetName("lastIndex"));

			// iStep's initial value names STEP_IDLE, so the constant list has to be declared in
			// this same block. These calls set the order of the sections in the generated
			// declaration.
			builder.AddVariables(VariableListLocalConstant);
			builder.AddVariables(VariableListInputVar);
			builder.AddVariables(VariableListInputConfig);
			builder.AddVariables(VariableListOutput);
			builder.AddVariables(VariableListLocalVar);

			// --- Method body ---
			CodeBuilder builderCode = CodeBuilder.New();

			builderCode.AppendLine("");               // allow for a few LF before CASE 
			builderCode.AppendLine("");               // allow for a few LF before CASE 

			// A CASE branch runs only its own code, so each iStep assignment takes effect on the
			// next call. A full run therefore takes several PLC cycles.
			builderCode.AppendLine("CASE iStep OF ");
			builderCode.AppendLine("	");

			builderCode.AppendLine("STEP_IDLE : ");
			builderCode.AppendLine("");

			// RETURN leaves the whole body, so nothing happens while xEnable is FALSE. xEnable is
			// checked only in this step, so a run that has started continues to its end even if
			// xEnable drops.
			builderCode.AppendLine("	IF NOT xEnable THEN");
			builderCode.AppendLine("		RETURN;");
			builderCode.AppendLine("	END_IF");
			builderCode.AppendLine("	");
			// Clearing xFinished at the start of a run lets the next STEP_FINISHED pass count this
			// file.
			builderCode.AppendLine("	xFinished := FALSE;");
			builderCode.AppendLine("	");
			// CONCAT inserts no separator, so sTargetFolderPath must already end with one.
			// Otherwise the file name is glued onto the last folder name.
			builderCode.AppendLine("	sFileName := ToCsvFileName(sFilePrefix := 'SEQ', aId:= aId, iFileNo := iFileNo);");
			builderCode.AppendLine("	sFullFilePath := CONCAT(sTargetFolderPath, sFileName);");
			builderCode.AppendLine("");
			builderCode.AppendLine("	iStep := STEP_BUILD_CSV_HEADER;");
			builderCode.AppendLine("	");

			builderCode.AppendLine("STEP_BUILD_CSV_HEADER:");
			builderCode.AppendLine("");
			// Every run starts again at the array's first element, so the lastIndex kept from an
			// earlier run is overwritten here.
			builderCode.AppendLine("  lastIndex := LOWER_BOUND(aEventBuffer, 1);");
			builderCode.AppendLine("	diCsvLen := 0;");
			builderCode.AppendLine("	");
			// $N is the IEC newline escape. The header is 42 characters, so diCsvLen is 42 once it
			// has been copied.
			builderCode.AppendLine("	sLine := 'TimeStamp;EventGuid;EventType;Info1;Info2$N';");
			builderCode.AppendLine("	iLineLen := LEN(sLine);");
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				// Copies only LEN bytes, without the string terminator, so aCsvBuffer holds raw
				// CSV bytes whose length is tracked only by diCsvLen.
				builderCode.AppendLine("	MEMCPY(ADR(aCsvBuffer[diCsvLen]), ADR(sLine), INT_TO_UDINT(iLineLen));");
			}
			else
			{
				builderCode.AppendLine("	SysMemCpy(ADR(aCsvBuffer[diCsvLen]), ADR(sLine), INT_TO_UDINT(iLineLen));");
			}

			builderCode.AppendLine("	diCsvLen := diCsvLen + iLineLen;");
			builderCode.AppendLine("	");
			builderCode.AppendLine("	iStep := STEP_BUILD_CSV_LINES;");
			builderCode.AppendLine("");
			builderCode.AppendLine("STEP_BUILD_CSV_LINES :");
			builderCode.AppendLine("");
			// The lines step ends by moving to STEP_FILE_OPEN, so the file is opened only after
			// the buffer has been filled.
			builderCode.Append(CodePartBuildCsvLines(targetSystem));

			builderCode.AppendLine("");

			// The open, write and close steps each follow the same handshake: call with execute
			// TRUE on every cycle until the block is no longer busy, then read the error flag.
			builderCode.AppendLine("STEP_FILE_OPEN :");
			builderCode.Append(CodePartFileOpen(targetSystem));
			builderCode.AppendLine("	");
			builderCode.AppendLine("");
			builderCode.AppendLine("	"); builderCode.AppendLine("STEP_FILE_WRITE :	");
			builderCode.AppendLine("");

			builderCode.Append(CodePartFileWrite(targetSystem));
			builderCode.AppendLine("	");
			builderCode.AppendLine("STEP_FILE_CLOSE :");
			builderCode.AppendLine("");

			builderCode.Append(CodePartFileClose(targetSystem));
			builderCode.AppendLine("");

			builderCode.AppendLine("STEP_FINISHED: ");
			builderCode.AppendLine("");
			// The state stays at STEP_FINISHED until M_Reset sets the state back to idle, so this
			// count goes up only on the first cycle here, while xFinished is still FALSE.
			builderCode.AppendLine("	IF NOT xFinished THEN");
			builderCode.AppendLine("		diFilesWritten := diFilesWritten + 1;");
			builderCode.AppendLine("	END_IF");
			builderCode.AppendLine("	xFinished := TRUE;");

			builderCode.AppendLine("	");
			builderCode.AppendLine("STEP_ERROR:");
			builderCode.AppendLine("");
			// Only M_Reset leaves this state. xError stays TRUE and, apart from closing a file that
			// is still open, the block does nothing more until then.
			builderCode.AppendLine("	xError := TRUE;");
			// A handle is open only between a successful open and the end of a close. Here it is
			// closed without checking the close result, and hFile is cleared once the block is no
			// longer busy.
			builderCode.AppendLine("	IF hFile <> 0 THEN");
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				builderCode.AppendLine("		fbFileClose(sNetId := '', hFile := hFile, bExecute := TRUE);");
				builderCode.AppendLine("		IF NOT fbFileClose.bBusy THEN");
				builderCode.AppendLine("			fbFileClose(bExecute := FALSE);");
			}
			else
			{
				builderCode.AppendLine("		fbFileClose(hFile := hFile, xExecute := TRUE);");
				builderCode.AppendLine("		IF NOT fbFileClose.xBusy THEN");
				builderCode.AppendLine("			fbFileClose(xExecute := FALSE);");
			}
			// Setting hFile to 0 is what lets a pending M_Reset proceed.
			builderCode.AppendLine("			hFile := 0;");
			builderCode.AppendLine("		END_IF");
			builderCode.AppendLine("	END_IF");
			builderCode.AppendLine("");
			builderCode.AppendLine("END_CASE");
			builderCode.AppendLine("");
			builderCode.AppendLine("");
			builderCode.AppendLine("");

			builder.SetCodeElement(builderCode);

			builder.AddMethod(CreateResetMethodWriter());
			// A new object id is made on every call, so generating the block twice gives two
			// different ids.
			builder.SetObjectId(Guid.NewGuid());
			builder.SetVersionInfo(version);

			return builder;
		}
		/// <summary>
		/// Emits the loop that packs as many event lines as fit into aCsvBuffer, starting at
		/// lastIndex. Example with bounds 0 to 999: if entries 0 to 299 fit and entry 300 does not,
		/// the loop exits with diIndex 300, lastIndex becomes 300, and after the file is written
		/// the close step returns here to continue from entry 300.
		/// </summary>
		private static CodeBuilder CodePartBuildCsvLines(TargetSystemModel targetSystem)
		{
			CodeBuilder builderCode = CodeBuilder.New();

			// If lastIndex is already above diUpperWriteIndex, the body never runs and the file
			// receives only the header line.
			builderCode.AppendLine("FOR diIndex := lastIndex TO diUpperWriteIndex DO");
			builderCode.AppendLine("");
			// Format timestamp
			builderCode.AppendLine("		sTimestamp := TimeStampMsToString( aEventBuffer[diIndex].TimeStamp);");
			builderCode.AppendLine("		");
			// Convert GUID to string
			builderCode.AppendLine("		sGuidAsString := GuidToString(aId);");
			builderCode.AppendLine("		");
			// Build one CSV line: Timestamp;EventGuid;EventType;Info1;Info2
			builderCode.AppendLine("		sLine := sTimestamp;");
			builderCode.AppendLine("		sLine := CONCAT(sLine, ';');");
			builderCode.AppendLine("		sLine := CONCAT(sLine, sGuidAsString);");
			builderCode.AppendLine("		sLine := CONCAT(sLine, ';');");
			// iLogEventType is converted to DINT first, so it is written as its numeric value.
			builderCode.AppendLine("		sLine := CONCAT(sLine, DINT_TO_STRING(TO_DINT(aEventBuffer[diIndex].iLogEventType)));");
			builderCode.AppendLine("		sLine := CONCAT(sLine, ';');");
			builderCode.AppendLine("		sLine := CONCAT(sLine, DINT_TO_STRING(aEventBuffer[diIndex].Info1));");
			builderCode.AppendLine("		sLine := CONCAT(sLine, ';');");
			builderCode.AppendLine("		sLine := CONCAT(sLine, DINT_TO_STRING(aEventBuffer[diIndex].Info2));");
			builderCode.AppendLine("		sLine := CONCAT(sLine, '$N');");

			builderCode.AppendLine("");
			builderCode.AppendLine("		iLineLen := LEN(sLine);");
			// CSV_BUFFER_LENGTH is 16383, one below the 16384-byte array. Example: with diCsvLen
			// 16300, a 90-character line gives 16390, which is over the limit, so the chunk ends
			// there. sLine holds at most 255 characters, so a line always fits into an emptied
			// buffer and each chunk writes at least one line.
			builderCode.AppendLine("		IF diCsvLen + iLineLen <= CSV_BUFFER_LENGTH THEN");
			// MEMCPY(dest, src, len)
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				builderCode.AppendLine("			MEMCPY(ADR(aCsvBuffer[diCsvLen]), ADR(sLine), INT_TO_UDINT(iLineLen));");
			}
			else
			{
				builderCode.AppendLine("			SysMemCpy(ADR(aCsvBuffer[diCsvLen]), ADR(sLine), INT_TO_UDINT(iLineLen));");
			}

			builderCode.AppendLine("			diCsvLen := diCsvLen + iLineLen;");
			builderCode.AppendLine("		ELSE");
			// No room left: exit the loop
			builderCode.AppendLine("			EXIT;");
			builderCode.AppendLine("		END_IF");
			builderCode.AppendLine("END_FOR;");
			builderCode.AppendLine("");
			// Saves the restart point for the next chunk. After a loop that completed, diIndex is
			// past diUpperWriteIndex.
			builderCode.AppendLine("lastIndex := diIndex;");

			builderCode.AppendLine("iStep := STEP_FILE_OPEN;");

			return builderCode;
		}
		/// <summary>
		/// Both branches open the file for appending, so the chunks of one run, and any later run
		/// that produces the same name, add to the existing file instead of replacing it.
		/// </summary>
		private static CodeBuilder CodePartFileOpen(TargetSystemModel targetSystem)
		{
			CodeBuilder builderCode = CodeBuilder.New();
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				builderCode.AppendLine("	fbFileOpen(");
				builderCode.AppendLine("		sNetId := '',");
				builderCode.AppendLine("		sPathName := sFullFilePath,");
				builderCode.AppendLine("		nMode := FOPEN_MODEAPPEND OR FOPEN_MODETEXT,");
				builderCode.AppendLine("		ePath := PATH_GENERIC,");
				builderCode.AppendLine("		bExecute := TRUE);");
				// The result is read only once the block reports it is no longer busy. Until then,
				// this step calls the block again on each cycle.
				builderCode.AppendLine("	IF NOT fbFileOpen.bBusy THEN");
				builderCode.AppendLine("		IF fbFileOpen.bError THEN");
				builderCode.AppendLine("			xErrorId := fbFileOpen.nErrId;");
				builderCode.AppendLine("			xError := TRUE;");
				// Only the TwinCAT branch writes an ADS log entry on failure. The other branch
				// only sets the outputs.
				builderCode.AppendLine("			ADSLOGSTR(ADSLOG_MSGTYPE_ERROR OR ADSLOG_MSGTYPE_LOG,");
				builderCode.AppendLine("				'FB_CsvWriter: FileOpen failed --> %s', sFullFilePath);");
				builderCode.AppendLine("			iStep := STEP_ERROR;			");
				builderCode.AppendLine("		ELSE			");
				builderCode.AppendLine("			hFile := fbFileOpen.hFile;");
				builderCode.AppendLine("			iStep := STEP_FILE_WRITE;");
				builderCode.AppendLine("		END_IF");
				// Calling with execute FALSE rearms the block, so the next open, in a later chunk
				// or run, sees a new rising edge.
				builderCode.AppendLine("		fbFileOpen(bExecute := FALSE);");
				builderCode.AppendLine("	END_IF");
				builderCode.AppendLine("	");
			}
			else
			{
				builderCode.AppendLine("	fbFileOpen(");
				builderCode.AppendLine("		sFileName  := sFullFilePath,");
				// The FILE library's append mode, matching the TwinCAT append flag in the other
				// branch.
				builderCode.AppendLine("		eFileMode  := FILE.MODE.MAPPENDPLUS,");     // append mode
				builderCode.AppendLine("		xExecute  := TRUE);");

				builderCode.AppendLine("	IF NOT fbFileOpen.xBusy THEN");
				builderCode.AppendLine("		IF fbFileOpen.xError THEN");
				builderCode.AppendLine("			xErrorId := fbFileOpen.eError;");
				builderCode.AppendLine("			xError := TRUE;");
				builderCode.AppendLine("			iStep := STEP_ERROR;			");
				builderCode.AppendLine("		ELSE			");
				builderCode.AppendLine("			hFile := fbFileOpen.hFile;");
				builderCode.AppendLine("			iStep := STEP_FILE_WRITE;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("		fbFileOpen(xExecute := FALSE);");
				builderCode.AppendLine("	END_IF");
				builderCode.AppendLine("");

			}

			return builderCode;
		}
		/// <summary>
		/// Emits a single write of diCsvLen bytes from the start of aCsvBuffer. The buffer is not
		/// changed here; it is cleared only in the close step, by resetting diCsvLen.
		/// </summary>
		private static CodeBuilder CodePartFileWrite(TargetSystemModel targetSystem)
		{
			CodeBuilder builderCode = CodeBuilder.New();
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				builderCode.AppendLine("	fbFileWrite(");
				builderCode.AppendLine("		sNetId := '',");
				builderCode.AppendLine("		hFile := hFile,");
				builderCode.AppendLine("		pWriteBuff := ADR(aCsvBuffer),");
				// diCsvLen is never negative here: it starts at 0 or 42 and only grows by line
				// lengths.
				builderCode.AppendLine("		cbWriteLen := DINT_TO_UDINT(diCsvLen),");
				builderCode.AppendLine("		bExecute := TRUE);");

				builderCode.AppendLine("	IF NOT fbFileWrite.bBusy THEN");
				builderCode.AppendLine("		IF fbFileWrite.bError THEN");
				builderCode.AppendLine("			xErrorId := fbFileWrite.nErrId;");
				builderCode.AppendLine("			xError := TRUE;");
				builderCode.AppendLine("			ADSLOGSTR(ADSLOG_MSGTYPE_ERROR OR ADSLOG_MSGTYPE_LOG,");
				builderCode.AppendLine("				'FB_CsvWriter: FileWrite failed --> %s', sFullFilePath);");
				builderCode.AppendLine("			iStep := STEP_ERROR;");
				builderCode.AppendLine("		ELSE");
				builderCode.AppendLine("			iStep := STEP_FILE_CLOSE;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("		fbFileWrite(bExecute := FALSE);");
				builderCode.AppendLine("	END_IF");
			}
			else
			{
				builderCode.AppendLine("	fbFileWrite(");
				builderCode.AppendLine("		hFile := hFile,");
				builderCode.AppendLine("		pBuffer := ADR(aCsvBuffer),");
				builderCode.AppendLine("		szSize := DINT_TO_UDINT(diCsvLen),");
				builderCode.AppendLine("		xExecute := TRUE);");

				builderCode.AppendLine("	IF NOT fbFileWrite.xBusy THEN");
				builderCode.AppendLine("		IF fbFileWrite.xError THEN");
				builderCode.AppendLine("			xErrorId := fbFileWrite.eError;");
				builderCode.AppendLine("			xError := TRUE;");
				builderCode.AppendLine("			");
				builderCode.AppendLine("			iStep := STEP_ERROR;");
				builderCode.AppendLine("		ELSE");
				builderCode.AppendLine("			iStep := STEP_FILE_CLOSE;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("		fbFileWrite(xExecute := FALSE);");
				builderCode.AppendLine("	END_IF");
			}

			return builderCode;
		}
		/// <summary>
		/// Emits the close step, which also decides the next step. After the close block is no
		/// longer busy, hFile is cleared and diIndex chooses between building another chunk and
		/// finishing.
		/// </summary>
		private static CodeBuilder CodePartFileClose(TargetSystemModel targetSystem)
		{
			CodeBuilder builderCode = CodeBuilder.New();
			if (PlcHelper.IsTwinCat(targetSystem))
			{
				builderCode.AppendLine("	fbFileClose(");
				builderCode.AppendLine("		sNetId := '',");
				builderCode.AppendLine("		hFile := hFile,");
				builderCode.AppendLine("		bExecute := TRUE);");

				builderCode.AppendLine("	IF NOT fbFileClose.bBusy THEN");
				builderCode.AppendLine("		IF fbFileClose.bError THEN");
				builderCode.AppendLine("			xErrorId := fbFileClose.nErrId;");
				builderCode.AppendLine("			xError := TRUE;");
				builderCode.AppendLine("			iStep := STEP_ERROR;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("		fbFileClose(bExecute := FALSE);");
				builderCode.AppendLine("		hFile := 0;");
				builderCode.AppendLine("		");
				builderCode.AppendLine("");
				builderCode.AppendLine("		");
				// For another chunk, diCsvLen goes back to 0 without a header line. The lines step
				// then refills the buffer from lastIndex, and the same path is reopened in append
				// mode, so the header appears only once per run.
				builderCode.AppendLine("		IF diIndex <= diUpperWriteIndex THEN");
				builderCode.AppendLine("			diCsvLen := 0;");
				builderCode.AppendLine("			iStep := STEP_BUILD_CSV_LINES;");
				builderCode.AppendLine("		ELSE");
				builderCode.AppendLine("			iStep := STEP_FINISHED;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("");
				builderCode.AppendLine("	END_IF");
			}
			else
			{
				builderCode.AppendLine("	fbFileClose(");
				builderCode.AppendLine("		hFile := hFile,");
				builderCode.AppendLine("		xExecute := TRUE);");

				builderCode.AppendLine("	IF NOT fbFileClose.xBusy THEN");
				builderCode.AppendLine("		IF fbFileClose.xError THEN");
				builderCode.AppendLine("			xErrorId := fbFileClose.eError;");
				builderCode.AppendLine("			xError := TRUE;");
				builderCode.AppendLine("			iStep := STEP_ERROR;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("		fbFileClose(xExecute := FALSE);");
				builderCode.AppendLine("		hFile := 0;");
				builderCode.AppendLine("		");
				builderCode.AppendLine("		IF diIndex <= diUpperWriteIndex THEN");
				builderCode.AppendLine("			diCsvLen := 0;");
				builderCode.AppendLine("			iStep := STEP_BUILD_CSV_LINES;");
				builderCode.AppendLine("		ELSE");
				builderCode.AppendLine("			iStep := STEP_FINISHED;");
				builderCode.AppendLine("		END_IF");
				builderCode.AppendLine("");
				builderCode.AppendLine("	END_IF");


			}

			return builderCode;
		}

		/// <summary>
		/// Builds M_Reset, the only way out of STEP_FINISHED and STEP_ERROR.
		/// </summary>
		private static FBMethodBuilder CreateResetMethodWriter()
		{
			// Create Method reset
			FBMethodBuilder builderResetMethod = FBMethodBuilder.Method("M_Reset");
			CodeBuilder builderCode = CodeBuilder.New();

			builderCode.AppendLine("");

			// The reset does not clear diFilesWritten, xFinished or lastIndex. Those keep their
			// values across a reset. While a file is still open after an error, the reset waits
			// until STEP_ERROR has closed it, so the handle is not lost.
			builderCode.AppendLine("IF hFile <> 0 THEN");
			// The check is on hFile, not on the step, so a reset called during the write or close
			// steps, while a handle is held, is also ignored.
			builderCode.AppendLine("	RETURN;");
			builderCode.AppendLine("END_IF");
			builderCode.AppendLine("xErrorId := 0;");
			builderCode.AppendLine("xError := FALSE;");
			// Returning to idle is enough to start a new run: the header step resets lastIndex and
			// diCsvLen, and the idle step clears xFinished.
			builderCode.AppendLine("iStep := STEP_IDLE;");
			builderCode.AppendLine("");

			builderResetMethod.SetCodeElement(builderCode);

			return builderResetMethod;
		}

	}
}
