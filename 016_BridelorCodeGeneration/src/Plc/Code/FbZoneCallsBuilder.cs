#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Bridelor.CodeGeneration.Common;

namespace Bridelor.CodeGeneration.Plc.Code;

/// <summary>
/// Provides a way to build the FB_Zone call lines.
/// </summary>
internal class FbZoneCallsBuilder
{
    private readonly int _zoneNumber;
    private bool _iIndexOfLampSet;
    private bool _iIndexOfPaircheckLampSet;
    private bool _xInputPolaritySet;
    private bool _xOutputOppositeSet;
    private bool _xIsSystemZoneSet;
    private bool _xManualReleaseSet;
    private bool _xFeedbackInputSet;
    private bool _xManualPBSet;
    private bool _timFeedbackInputSet;
    private bool _xNoPBPressedSet;
    private bool _xAutomaticReleaseSet;
    private bool _iActualStepCounterSet;

    /// <summary>
    /// Derived from the zone number in the constructor, e.g. zone 7 gives fbZone7.
    /// </summary>
    private string _fbZoneName = "";
    private string _zoneName = "";
    private string _iIndexOfLamp;
    private string _iIndexOfPaircheckLamp;
    private string _xInputPolarity;
    private string _xOutputOpposite;
    /// <summary>
    /// The defaults below are only emitted once the matching *Set flag becomes true; the flag, not
    /// the value, decides whether a line is written.
    /// </summary>
    private string _xIsSystemZone = "FALSE";
    private string _xManualRelease;
    private string _xFeedbackInput = "TRUE";
    private string _xManualPB;
    private string _timFeedbackInput = "T#0MS";
    private string _xNoPBPressed;
    private string _xAutomaticRelease;
    private string _iActualStepCounter;

    private bool _zoneCallInitaZone;
    private bool _zoneCallInitaLampMatrix;
    private bool _zoneCallaTempMatrix;
    private bool _zoneCallaStepMatrix;
    private bool _withZoneCall;
    /// <summary>
    /// Each entry is written as one call argument after the fixed ones, in the order added.
    /// </summary>
    private readonly List<string> _customZoneCallAssignments = new List<string>();

    private bool _additionalLinesSet;
    private string[] _additionalLines;

    private bool _mInOutputSet;
    private string _mInOutPutIfCase;
    private string _mInOutPutAdditionalCheck;

    private bool _mInOutputAssignSet;
    private string _mInOutPutAssignVariable;
    private string _mInOutPutAssignAdditionalCheck;

    private bool _mInputSet;

    private bool _mOutputAssignSet;
    private string _mOutPutAssignVariable;

    private bool _xGhostModeEnable;
    private string _ghostModeEnableAssignValue = "FALSE";
    private string _ghostModeDelayAssignValue = "T#0MS";
    private string _ghostModeReleaseAssignValue = "T#0MS";

    /// <summary>
    /// Build appends to this same builder, so calling Build twice emits every line a second time.
    /// </summary>
    private CodeListBuilder _code = CodeListBuilder.New();

    private FbZoneCallsBuilder(int zoneNumber)
    {
        _zoneNumber = zoneNumber;
        _fbZoneName = $"fbZone{zoneNumber}";
    }

    /// <summary>
    /// Erstellt ein neuen FbZoneCallsBuilder
    /// </summary>
    /// <param name="zoneNumber">Zonennummer</param>
    /// <param name="zonename">Name der Zone</param>
    public static FbZoneCallsBuilder New(int zoneNumber, string zonename)
    {
        // The object initializer replaces the builder created by the field initializer, so each
        // New gets an empty code list.
        return new FbZoneCallsBuilder(zoneNumber)
        {
            _zoneName = zonename,
            _code = CodeListBuilder.New(),
        };
    }

    /// <summary>
    /// Erstellt ein FbZoneCallsBuilder mit den Standard Aufruf Zuweisungen
    /// </summary>
    /// <param name="zoneNumber"></param>
    /// <param name="zonename"></param>
    public static FbZoneCallsBuilder DefaultCallAssignments(int zoneNumber, string zonename)
    {
        // The flags set here decide presence only; AppendZoneCall emits aZone, aLampMatrix,
        // aTempMatrix, aStepMatrix in that fixed order regardless of call order here.
        var codeLines = New(zoneNumber, zonename);
        codeLines.WithZoneCall();
        codeLines.AddCallAssignment_InitAZone();
        codeLines.AddCallAssignment_aTempMatrix();
        codeLines.AddCallAssignment_aStepMatrix();
        codeLines.AddCallAssignment_aLampMatrix();
        return codeLines;
    }

    /// <summary>
    /// Fügt .P_iIndexOfLamp := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_iIndexOfLamp := </param>
    public FbZoneCallsBuilder P_iIndexOfLamp(string assignValue)
    {
        _iIndexOfLamp = assignValue;
        _iIndexOfLampSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_iIndexOfPaircheckLamp := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_iIndexOfPaircheckLamp := </param>
    public FbZoneCallsBuilder P_iIndexOfPaircheckLamp(string assignValue)
    {
        _iIndexOfPaircheckLamp = assignValue;
        _iIndexOfPaircheckLampSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xInputPolarity := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xInputPolarity := </param>
    public FbZoneCallsBuilder P_xInputPolarity(string assignValue)
    {
        _xInputPolarity = assignValue;
        _xInputPolaritySet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xOutputOpposite := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xOutputOpposite := </param>
    public FbZoneCallsBuilder P_xOutputOpposite(string assignValue)
    {
        _xOutputOpposite = assignValue;
        _xOutputOppositeSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xIsSystemZone := hinzu.
    /// Setze den String direkt auf TRUE/FALSE oder mit eigener Assignment.
    /// </summary>
    /// <param name="assignValue">Assignment auf der Rechten Seite von .P_xIsSystemZone :=.</param>
    public FbZoneCallsBuilder P_xIsSystemZone(string assignValue)
    {
        _xIsSystemZone = assignValue;
        _xIsSystemZoneSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xIsSystemZone := hinzu.
    /// </summary>
    /// <param name="isSystemZone">Wenn Zone eine System Zone ist.</param>
    public FbZoneCallsBuilder P_xIsSystemZone(bool isSystemZone)
    {
        if (isSystemZone)
        {
            _xIsSystemZone = "TRUE";
        }
        else
        {
            _xIsSystemZone = "FALSE";
        }

        _xIsSystemZoneSet = true;
        return this;
    }


    /// <summary>
    /// Fügt .P_xManualRelease := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xManualRelease := </param>
    public FbZoneCallsBuilder P_xManualRelease(string assignValue)
    {
        _xManualRelease = assignValue;
        _xManualReleaseSet = true;
        return this;
    }

    public FbZoneCallsBuilder P_xFeedbackInput(string assignValue)
    {
        // Null or empty input is ignored, so the line stays unset and the FB's own default is kept
        // rather than an empty assignment being written.
        if (string.IsNullOrEmpty(assignValue))
        {
            return this;
        }
        _xFeedbackInput = assignValue;
        _xFeedbackInputSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xManualPB := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xManualPB := </param>
    public FbZoneCallsBuilder P_xManualPB(string assignValue)
    {
        _xManualPB = assignValue;
        _xManualPBSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_timFeedbackInput := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_timFeedbackInput := </param>
    public FbZoneCallsBuilder P_timFeedbackInput(string assignValue)
    {
        _timFeedbackInput = assignValue;
        _timFeedbackInputSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xNoPBPressed := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xNoPBPressed := </param>
    public FbZoneCallsBuilder P_xNoPBPressed(string assignValue)
    {
        _xNoPBPressed = assignValue;
        _xNoPBPressedSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_xAutomaticRelease := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_xAutomaticRelease := </param>
    public FbZoneCallsBuilder P_xAutomaticRelease(string assignValue)
    {
        _xAutomaticRelease = assignValue;
        _xAutomaticReleaseSet = true;
        return this;
    }

    /// <summary>
    /// Fügt .P_iActualStepCounter := hinzu
    /// </summary>
    /// <param name="assignValue">Zuweisung auf der Rechten Seite von .P_iActualStepCounter := </param>
    public FbZoneCallsBuilder P_iActualStepCounter(string assignValue)
    {
        _iActualStepCounter = assignValue;
        _iActualStepCounterSet = true;
        return this;
    }


    /// <summary>
    /// Fügt Call Argument aZone := aZ[Zonennummer], hinzu.
    /// </summary>
    public FbZoneCallsBuilder AddCallAssignment_InitAZone()
    {
        WithZoneCall();
        _zoneCallInitaZone = true;
        return this;
    }

    /// <summary>
    /// Fügt Call Argument aLampMatrix := aMatrix, hinzu.
    /// </summary>
    public FbZoneCallsBuilder AddCallAssignment_aLampMatrix()
    {
        WithZoneCall();
        _zoneCallInitaLampMatrix = true;
        return this;
    }

    /// <summary>
    /// Fügt Call Argument aTempMatrix := aTemp, hinzu.
    /// </summary>
    public FbZoneCallsBuilder AddCallAssignment_aTempMatrix()
    {
        WithZoneCall();
        _zoneCallaTempMatrix = true;
        return this;
    }

    /// <summary>
    /// Fügt Call Argument aStepMatrix := aStep, hinzu.
    /// </summary>
    public FbZoneCallsBuilder AddCallAssignment_aStepMatrix()
    {
        WithZoneCall();
        _zoneCallaStepMatrix = true;
        return this;
    }

    /// <summary>
    /// Fügt ein oder mehrere Argumente zu dem Aufruf hinzu.
    /// </summary>
    /// <param name="customCalls">Liste an custom Aufrufen</param>
    public FbZoneCallsBuilder AddCustomCallAssignments(params string[] customCalls)
    {
        // Even an empty argument list turns on the zone call, so fbZoneX(); is emitted with no
        // arguments.
        WithZoneCall();
        foreach (string call in customCalls)
        {
            _customZoneCallAssignments.Add(call);
        }
        return this;
    }

    /// <summary>
    /// Baut die Zeile fbZoneX(
    /// der restliche Aufruf muss dann noch per AddCallAssignment_*() hinzugefügt werden.
    /// Default Aufreif: fbZoneX(aZ2, aMatrix, aTemp, aStep).
    /// Die Zeile wird auch hinzugefügt, wenn AddCallAssignment_*() aufgerufen wird.
    /// </summary>
    public FbZoneCallsBuilder WithZoneCall()
    {
        _withZoneCall = true;
        return this;
    }

    /// <summary>
    /// Fügt zusätzliche Zeilen zum Code hinzu.
    /// </summary>
    /// <param name = "additionalLines" > Linien </param >
    public FbZoneCallsBuilder AddAdditionalLines(params string[] additionalLines)
    {
        // A later call replaces the earlier lines instead of adding to them.
        _additionalLines = additionalLines;
        _additionalLinesSet = true;
        return this;
    }

    /// <summary>
    /// Baut den FbZone Aufruf.
    /// </summary>
    public CodeListBuilder Build()
    {
        // Each line is written as fbZoneN plus the text, e.g. fbZone3.P_xManualPB := x; only when
        // its flag is true.
        AppendLineFbZoneAssignment(_iIndexOfLampSet, $".P_iIndexOfLamp := {_iIndexOfLamp};");
        AppendLineFbZoneAssignment(_iIndexOfPaircheckLampSet, $".P_iIndexOfPaircheckLamp := {_iIndexOfPaircheckLamp};");
        AppendLineFbZoneAssignment(_xInputPolaritySet, $".P_xInputPolarity := {_xInputPolarity};");
        AppendLineFbZoneAssignment(_xOutputOppositeSet, $".P_xOutputOpposite := {_xOutputOpposite};");
        AppendLineFbZoneAssignment(_xIsSystemZoneSet, $".P_xIsSystemZone := {_xIsSystemZone};");
        AppendLineFbZoneAssignment(_xFeedbackInputSet, $".P_xFeedbackInput := {_xFeedbackInput};");
        AppendLineFbZoneAssignment(_xManualPBSet, $".P_xManualPB := {_xManualPB};");
        AppendLineFbZoneAssignment(_timFeedbackInputSet, $".P_timFeedbackInput := {_timFeedbackInput};");
        AppendLineFbZoneAssignment(_xManualReleaseSet, $".P_xManualRelease := {_xManualRelease};");
        AppendLineFbZoneAssignment(_xNoPBPressedSet, $".P_xNoPBPressed := {_xNoPBPressed};");
        AppendLineFbZoneAssignment(_xAutomaticReleaseSet, $".P_xAutomaticRelease := {_xAutomaticRelease};");
        AppendLineFbZoneAssignment(_iActualStepCounterSet, $".P_iActualStepCounter := {_iActualStepCounter};");
        // The three ghost-mode lines share one flag, so they are emitted together or not at all.
        AppendLineFbZoneAssignment(_xGhostModeEnable, $".P_xGhostModeEnable := {_ghostModeEnableAssignValue};");
        AppendLineFbZoneAssignment(_xGhostModeEnable, $".P_timGhostMode := {_ghostModeDelayAssignValue};");
        AppendLineFbZoneAssignment(_xGhostModeEnable, $".P_xGhostModeReleased := {_ghostModeReleaseAssignValue};");

        // Order matters for the PLC: parameters are assigned before the zone call so the call sees
        // them, and method calls follow the call.
        AppendZoneCall(_customZoneCallAssignments);
        AppendInOutCondition();
        AppendInOutAsAssignment();
        AppendOutAsAssignment();
        AppendInCall();
        AppendAdditionalLines(_additionalLines);

        return _code;
    }

    private void AppendAdditionalLines(string[] _additionalLines)
    {
        if (!_additionalLinesSet)
        {
            return;
        }
        _code.AppendLine();
        // Null elements would be passed straight to AppendLine; the array itself must not be null
        // once the flag is set.
        foreach (string additional in _additionalLines)
        {
            _code.Indent().AppendLine(additional);
        }
    }


    private void AppendInOutCondition()
    {
        if (!_mInOutputSet)
        {
            return;
        }
        _code.AppendLine();
        _code.Append("IF ");
        // Without the semicolon because the call sits inside the IF condition.
        AppendInOutCall(false);
        _code.AppendLine($" THEN");
        // The IF body is written as given, with no indentation added.
        _code.AppendLine(_mInOutPutIfCase);
        _code.AppendLine($"END_IF");
    }

    private void AppendInOutAsAssignment()
    {
        if (!_mInOutputAssignSet)
        {
            return;
        }
        _code.AppendLine();
        // Z.B. xzone7_feedback_ok := zone7.M_InOutput(...)... ;
        _code.Append($"{_mInOutPutAssignVariable} := ");
        AppendInOutCall(true);
    }

    private void AppendInOutCall(bool withSemicolon = true)
    {
        _code.Append($"{_fbZoneName}").AppendLine(".M_InOutput(");
        _code.Indent().AppendLine($"aCross := aCrossZone{_zoneNumber},");
        _code.Indent().AppendLine($"aCond := aCondZone{_zoneNumber},");
        // The additional check is appended after the closing parenthesis, so it continues the
        // boolean expression, e.g. ") AND xOk".
        _code.Indent().Append($"aFeedbackPairCheckInput := aPaircheckZone{_zoneNumber}").Append(")")
            .Append(withSemicolon ? _mInOutPutAssignAdditionalCheck : _mInOutPutAdditionalCheck);
        if (withSemicolon)
        {
            _code.Append(";");
        }
    }


    private void AppendOutAsAssignment()
    {
        if (!_mOutputAssignSet)
        {
            return;
        }
        _code.AppendLine();
        // Z.B. xREQ_CMZ_CMZ_101_18_POS := fbZone6.M_Output(...)... ;
        _code.Append($"{_mOutPutAssignVariable} := ");
        _code.Append($"{_fbZoneName}").AppendLine(".M_Output(");
        // Only aCond is passed to M_Output, unlike M_InOutput which also passes aCross and the
        // pair-check array.
        _code.AppendLine($"aCond := aCondZone{_zoneNumber}").Append($");");
    }

    private void AppendInCall()
    {
        if (!_mInputSet)
        {
            return;
        }
        _code.AppendLine();
        // Z.B. fbZone106.M_Input(...);
        _code.Indent().Append($"{_fbZoneName}").AppendLine(".M_Input(");
        _code.Indent().AppendLine($"aCross := aCrossZone{_zoneNumber},");
        _code.Indent().Append($"aFeedbackPairCheckInput := aPaircheckZone{_zoneNumber});");
    }

    private void AppendZoneCall(List<string> additionalZoneCalls)
    {
        if (!_withZoneCall)
        {
            return;
        }

        List<string> calls = new List<string>();

        _code.AppendLine();
        // Erste Zeile des Aufrufs
        _code.Append($"{_fbZoneName}").Append("( //").AppendLine(_zoneName);

        if (_zoneCallInitaZone)
        {
            calls.Add($"aZone := aZ{_zoneNumber},");
        }
        if (_zoneCallInitaLampMatrix)
        {
            calls.Add("aLampMatrix := aMatrix,");
        }
        if (_zoneCallaTempMatrix)
        {
            calls.Add("aTempMatrix := aTemp,");
        }
        if (_zoneCallaStepMatrix)
        {
            calls.Add("aStepMatrix := aStep,");
        }
        // Every argument gets a trailing comma so lines can be written uniformly; the last one
        // loses it below.
        if (additionalZoneCalls.Count > 0)
        {
            foreach (string additionalCall in additionalZoneCalls)
            {
                calls.Add(additionalCall + ",");
            }
        }

        // Gehe alle Zeilen des Aufrufs durch und entferne letztes Komma 
        if (calls.Count > 0)
        {
            for (int i = 0; i < calls.Count - 1; i++)
            {
                _code.Indent().AppendLine($"{calls[i]}");
            }
            // TrimEnd removes all trailing commas, so a custom argument that itself ended in a
            // comma loses that one too.
            string last = calls[calls.Count - 1].TrimEnd(',');
            _code.Indent().Append(last);
        }

        // With no arguments the line is still written, giving fbZoneN( //name followed by );.
        _code.AppendLine(");");
    }

    private void AppendLineFbZoneAssignment(bool shouldAppend, string assignmentTextWithoutZoneName)
    {
        if (shouldAppend)
        {
            _code.Append(_fbZoneName).AppendLine(assignmentTextWithoutZoneName);
        }
    }

    /// <summary>
    /// Gets executed when M_InOutput is used.
    /// </summary>
    /// <param name="ifCase">Code within the if statement (not if statement itself).</param>
    /// <param name="additionalCheck"> False wird {"aFeedbackPairCheckInput"} bekommen.</param>
    public FbZoneCallsBuilder IfM_InOutput(string ifCase, string additionalCheck = "")
    {
        _mInOutPutIfCase = ifCase;
        // This field is used only for the IF block; AssignM_InOutput keeps its own check.
        _mInOutPutAdditionalCheck = additionalCheck;
        _mInOutputSet = true;
        return this;
    }

    /// <summary>
    /// Gets executed when M_InOutput is used.
    /// </summary>
    /// <param name="assignVariable">Code to assign the variable to (left side of :=).</param>
    /// <param name="additionalCheck"> False wird {"aFeedbackPairCheckInput"} bekommen.</param>
    public FbZoneCallsBuilder AssignM_InOutput(string assignVariable, string additionalCheck = "")
    {
        _mInOutPutAssignVariable = assignVariable;
        _mInOutPutAssignAdditionalCheck = additionalCheck;
        _mInOutputAssignSet = true;
        return this;
    }

    /// <summary>
    /// Gets executed when M_Input is used.
    /// </summary>
    public FbZoneCallsBuilder CallM_Input()
    {
        _mInputSet = true;
        return this;
    }

    /// <summary>
    /// Called on M_Output usage.
    /// </summary>
    /// <param name="assignVariable">Assign variable on left side of M_Output call.</param>
    public FbZoneCallsBuilder AssignM_Output(string assignVariable)
    {
        _mOutPutAssignVariable = assignVariable;
        _mOutputAssignSet = true;
        return this;
    }


    /// <summary>
    /// Setzt alle Default Sequence Relevanten Werte. 
    /// Also: M xManualRelease, xNoPBPressed, xAutomaticRelease und iActualStepCounter.
    /// </summary>
    public FbZoneCallsBuilder SetDefaultSequenceRelevantValues(string gvlSequenceName)
    {
        P_xManualRelease($"{gvlSequenceName}.stSeqIf.xSeqManualReleased");
        P_xNoPBPressed($"{gvlSequenceName}.stSeqIf.xSeqNoPBpressed");
        P_xAutomaticRelease($"{gvlSequenceName}.stSeqIf.xSeqAutomaticReleased");
        P_iActualStepCounter($"{gvlSequenceName}.iStepCounter");
        return this;
    }

    /// <summary>
    /// Setzt die Werte für den Ghostmode
    /// </summary>
    /// <param name="active">On / Off</param>
    /// <param name="delayMs">Delay in MS</param>
    public FbZoneCallsBuilder SetGhostModeInfo(bool active, int delayMs, string gvlSequenceName)
    {
        _xGhostModeEnable = active;
        // When inactive no ghost lines are emitted, so the FALSE and T#0MS values only matter if
        // this is later called with true.
        _ghostModeEnableAssignValue = active ? "TRUE" : "FALSE";
        // Formats the delay as an IEC time literal, e.g. 250 gives T#250MS.
        _ghostModeDelayAssignValue = active ? $"T#{delayMs}MS" : "T#0MS";
        _ghostModeReleaseAssignValue = $"{gvlSequenceName}_HMI.stHmiIf.xHmiPbGhostModeRelease";
        return this;
    }
}
