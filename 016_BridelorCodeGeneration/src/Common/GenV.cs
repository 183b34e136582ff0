using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using System;
using System.Linq;

namespace Bridelor.CodeGeneration.Common
{
    /// <summary>
    /// Names written into the generated controller code. Each value comes from nameof, so the
    /// string is the constant's own identifier: renaming a constant here changes the emitted text,
    /// and anything outside this generator that expects the old spelling no longer matches.
    /// </summary>
    internal static class GenV
    {
        /// <summary>
        /// The four matrix names below have no summary; like all nameof constants, each emits
        /// exactly its identifier.
        /// </summary>
        public const string aStartUpSirenMatrix = nameof(aStartUpSirenMatrix);
        public const string aLampTestMatrix = nameof(aLampTestMatrix);
        public const string aAutoRelMatrix = nameof(aAutoRelMatrix);
        public const string aResetMatrix = nameof(aResetMatrix);
        /// <summary>
        /// Hwz: Indexvariable to iterate through the fault array.
        /// </summary>
        public const string iIndex = nameof(iIndex);
        /// <summary>
        /// Hwz: flash timer on
        /// </summary>
        public const string fbFlashOn = nameof(fbFlashOn);
        /// <summary>
        /// Hwz: flash timer off
        /// </summary>
        public const string fbFlashOff = nameof(fbFlashOff);

        /// <summary>
        /// Hwz/Seq: local variable for global interface from Gvl_Global
        /// </summary>
        public const string stGlobalInterface = nameof(stGlobalInterface);
        /// <summary>
        /// Hwz/Seq: local variable for global interface inputs from Gvl_Global
        /// </summary>
        public const string stGlobalIf = nameof(stGlobalIf);


        /// <summary>
        /// A distinct name from xGlobalFaultReset, xFaultResetPbPressed, xHmiPbFaultReset and
        /// xHmiFaultReset; each emits its own text, so they cannot stand in for one another.
        /// </summary>
        public const string xFaultReset = nameof(xFaultReset);
        /// <summary>
        /// Hwz: local variable for active fault
        /// </summary>
        public const string xFaultActive = nameof(xFaultActive);
        /// <summary>
        /// Hwz/Seq: fault matrix
        /// </summary>
        public const string aFaultMatrix = nameof(aFaultMatrix);
        /// <summary>
        /// Hwz: automatic reset set method for fault
        /// </summary>
        public const string P_xAutoReset = nameof(P_xAutoReset);
        /// <summary>
        /// Hwz/Seq: local variable for error delay
        /// </summary>
        public const string P_timErrorDelay = nameof(P_timErrorDelay);
        /// <summary>
        /// Hwz/Seq: error set method
        /// </summary>
        public const string M_ErrorSet = nameof(M_ErrorSet);
        /// <summary>
        /// Hwz/Seq: set error method variable
        /// </summary>
        public const string xError = nameof(xError);

        /// <summary>
        /// Not the same string as xHmiPbReset or xHmiStepReset further down.
        /// </summary>
        public const string xReset = nameof(xReset);

        public const string timGlobalPresetDelay = nameof(timGlobalPresetDelay);

        /// <summary>
        /// Emits GVL_Global in this exact case; the summaries above write Gvl_Global, but the
        /// generated text always follows this value.
        /// </summary>
        public const string GVL_Global = nameof(GVL_Global);

        public const string xFlashOutput = nameof(xFlashOutput);

        public const string xEocLamp = nameof(xEocLamp);

        public const string xSafetyGateLamp = nameof(xSafetyGateLamp);

        public const string xGateFortressFault = nameof(xGateFortressFault);

        public const string xGlobalFaultReset = nameof(xGlobalFaultReset);

        public const string xGateFortressFaultTcmz = nameof(xGateFortressFaultTcmz);

        public const string xEmergencyStopLamp = nameof(xEmergencyStopLamp);

        public const string xEmergencyStopRelay = nameof(xEmergencyStopRelay);

        public const string xSafetyFunctionKeySwitch = nameof(xSafetyFunctionKeySwitch);

        public const string xDisableSingleStepOn = nameof(xDisableSingleStepOn);

        public const string xDisableStepIncrement = nameof(xDisableStepIncrement);

        public const string xDisableStepReset = nameof(xDisableStepReset);

        public const string xDisableAutomaticRelease = nameof(xDisableAutomaticRelease);

        public const string xDisableManualModePanel = nameof(xDisableManualModePanel);

        public const string xDisableParameterPanel = nameof(xDisableParameterPanel);

        public const string xDisableStepTimeMonitoringPanel = nameof(xDisableStepTimeMonitoringPanel);

        public const string xDisableDiagnosePanel = nameof(xDisableDiagnosePanel);


        /// <summary>
        /// These flags are only names here; nothing in this class sets or checks them.
        /// </summary>
        public const string xChecksumValid = nameof(xChecksumValid);

        public const string xLicenseValid = nameof(xLicenseValid);

        public const string xSimulationActive = nameof(xSimulationActive);

        public const string strLicenseKey = nameof(strLicenseKey);

        public const string GVL_Global_HMI = nameof(GVL_Global_HMI);

        public const string GVL_Global_TCMZ = nameof(GVL_Global_TCMZ);

        public const string xReleasePbPressed = nameof(xReleasePbPressed);

        public const string xGateSectionConfirm = nameof(xGateSectionConfirm);

        public const string xAutoLamp = nameof(xAutoLamp);

        public const string xAnySeqSingleStep = nameof(xAnySeqSingleStep);

        public const string xAllSeqAutoRelease = nameof(xAllSeqAutoRelease);

        public const string xAutomaticModeOn = nameof(xAutomaticModeOn);

        public const string xSeqAutomaticModeSelected = nameof(xSeqAutomaticModeSelected);

        public const string xHmiPbStepTimeTeachMode = nameof(xHmiPbStepTimeTeachMode);

        public const string xManualModeOn = nameof(xManualModeOn);

        public const string xAutomaticSelected = nameof(xAutomaticSelected);

        public const string xSeqManualReleased = nameof(xSeqManualReleased);

        public const string xSeqNoPBpressed = nameof(xSeqNoPBpressed);

        public const string xManualSelected = nameof(xManualSelected);

        /// <summary>
        /// Holds only the text "GVL_", not a full list name like GVL_Global, GVL_Global_HMI or
        /// GVL_Global_TCMZ.
        /// </summary>
        public const string GVL_ = nameof(GVL_);

        public const string xRelease = nameof(xRelease);

        public const string xLampTest = nameof(xLampTest);

        public const string xTcmzFault = nameof(xTcmzFault);

        public const string xFatalFault = nameof(xFatalFault);

        public const string xWarningFault = nameof(xWarningFault);

        public const string xAnySeqGhostModeOn = nameof(xAnySeqGhostModeOn);

        public const string xAnySeqEocReached = nameof(xAnySeqEocReached);

        public const string xAllSeqEocReached = nameof(xAllSeqEocReached);

        public const string xAnySeqCmzFault = nameof(xAnySeqCmzFault);

        public const string xAnySeqInterlockFault = nameof(xAnySeqInterlockFault);

        public const string xAnySeqTimeOut = nameof(xAnySeqTimeOut);

        public const string xAnySeqReadyToStart = nameof(xAnySeqReadyToStart);

        public const string xAllSeqReadyToStart = nameof(xAllSeqReadyToStart);

        /// <summary>
        /// hwz/seq: variable for hmi parameters
        /// </summary>
        public const string strRequestID = nameof(strRequestID);

        /// <summary>
        /// hwz/seq: FB_ for hmiBits
        /// </summary>
        public const string FB_HmiBit2Text = nameof(FB_HmiBit2Text);

        /// <summary>
        /// Hwz: local variable for hardware zone interface
        /// </summary>
        public const string stHwzIf = nameof(stHwzIf);

        /// <summary>
        /// Distinct from xHmiPbFaultReset: each emits its own text.
        /// </summary>
        public const string xFaultResetPbPressed = nameof(xFaultResetPbPressed);

        /// <summary>
        /// Hwz: hardware zone interface
        /// </summary>
        public const string stHardwareZoneInterface = nameof(stHardwareZoneInterface);

        public const string xManualModeKeySwitch = nameof(xManualModeKeySwitch);

        public const string xAutomaticModeKeySwitch = nameof(xAutomaticModeKeySwitch);

        public const string stMonitoring = nameof(stMonitoring);

        public const string stHmiGlobalInterface = nameof(stHmiGlobalInterface);

        /// <summary>
        /// Written with a capital C; iStepcounterLastCycle further down uses a lower-case c and is
        /// a separate constant with a different value.
        /// </summary>
        public const string iStepCounterLastCycle = nameof(iStepCounterLastCycle);

        /// <summary>
        /// Seq: current stepCounter index
        /// </summary>
        public const string iStepCounter = nameof(iStepCounter);

        public const string stHmiIf = nameof(stHmiIf);

        public const string xHmiPbFaultReset = nameof(xHmiPbFaultReset);

        public const string xHmiPbEoc = nameof(xHmiPbEoc);

        public const string aHmi = nameof(aHmi);

        /// <summary>
        /// hwz: Array of Inputs and Output matrix
        /// </summary>
        public const string aMonMatrix = nameof(aMonMatrix);

        /// <summary>
        /// Hwz: Array of HMI
        /// </summary>
        public const string aMonBuffer = nameof(aMonBuffer);

        /// <summary>
        /// Hwz: array of HMI monitoring
        /// </summary>
        public const string aHmiMon = nameof(aHmiMon);

        /// <summary>
        /// hwz: local array for HMI monitoring buffer
        /// </summary>
        public const string aHmiMonBuffer = nameof(aHmiMonBuffer);

        /// <summary>
        /// Seq and Hwz: Hmi input bits
        /// </summary>
        public const string aHmiInputZoneActive = nameof(aHmiInputZoneActive);

        /// <summary>
        /// Seq and Hwz: Hmi output bits
        /// </summary>
        public const string aHmiOutputZoneActive = nameof(aHmiOutputZoneActive);

        /// <summary>
        /// aHmiStored pairs in name with nHmiStoredLoopCounter below; that is the only link between
        /// the two in this class.
        /// </summary>
        public const string aHmiStored = nameof(aHmiStored);

        /// <summary>
        /// HW: local hardware zone hmi variable
        /// </summary>
        public const string stHmiHardwareZone = nameof(stHmiHardwareZone);

        /// <summary>
        /// Seq: local sequence hmi variable
        /// </summary>
        public const string stHmiSequence = nameof(stHmiSequence);

        /// <summary>
        /// hwz/seq: local variables for bit settings
        /// </summary>
        public const string xHmiFaultReset = nameof(xHmiFaultReset);

        public const string xHmiLampTest = nameof(xHmiLampTest);

        public const string xHmiAutomaticRelease = nameof(xHmiAutomaticRelease);

        public const string xHmiPbAutomaticRelease = nameof(xHmiPbAutomaticRelease);

        /// <summary>
        /// The only constant whose value is not its own name. The emitted text is
        /// xAutoReleaseRequest, so a search of generated code for xHmiAutomaticReleaseRequest finds
        /// nothing.
        /// </summary>
        public const string xHmiAutomaticReleaseRequest = "xAutoReleaseRequest";

        public const string xHmiStepReset = nameof(xHmiStepReset);

        public const string xHmiEocModeOn = nameof(xHmiEocModeOn);

        public const string xHmiEocModeOff = nameof(xHmiEocModeOff);

        /// <summary>
        /// hwz: hmi for hardware zone
        /// </summary>
        public const string stHmiThirdPartyIf = nameof(stHmiThirdPartyIf);

        /// <summary>
        /// seq: hmi for sequence
        /// </summary>
        public const string stHmiThirdPartySequence = nameof(stHmiThirdPartySequence);

        ///<summary>
        /// SEQ hmi for sequence
        /// </summary>
        public const string xManBtn = nameof(xManBtn);

        public const string xHmiPbStepIncrement = nameof(xHmiPbStepIncrement);

        public const string xHmiPbStepDecrement = nameof(xHmiPbStepDecrement);

        public const string xHmiPbStepSearch = nameof(xHmiPbStepSearch);

        public const string xHmiPbSingleStepOn = nameof(xHmiPbSingleStepOn);

        public const string xHmiPbSingleStep = nameof(xHmiPbSingleStep);

        public const string xHmiPbReset = nameof(xHmiPbReset);

        public const string xHmiPbGhostModeRelease = nameof(xHmiPbGhostModeRelease);

        public const string iHmiMsgStepCounter = nameof(iHmiMsgStepCounter);

        public const string xSeqGhostModeReleased = nameof(xSeqGhostModeReleased);

        public const string diTimeToDemoAutomaticReleaseReset = nameof(diTimeToDemoAutomaticReleaseReset);

        /// <summary>
        /// hwz: variable for fatal fault methods
        /// </summary>
        public const string fbFatalFault = nameof(fbFatalFault);

        /// <summary>
        /// hwz: array of fatal faults
        /// </summary>
        public const string aFatalFault = nameof(aFatalFault);

        /// <summary>
        /// hwz: variable for gate fortress methods
        /// </summary>
        public const string fbGateFortressFault = nameof(fbGateFortressFault);

        /// <summary>
        /// hwz: variable for warning fault methods
        /// </summary>
        public const string fbWarningFault = nameof(fbWarningFault);

        /// <summary>
        /// hwz: array of gate fortress faults
        /// </summary>
        public const string aGateFortressFault = nameof(aGateFortressFault);

        /// <summary>
        /// hwz: array of warning faults
        /// </summary>
        public const string aWarningFault = nameof(aWarningFault);

        /// <summary>
        /// hwz: create a timer for the CMZFault.
        /// </summary>
        public const string FB_CMZFault = nameof(FB_CMZFault);

        /// <summary>
        /// hwz: create a counter to activate the fault only after a defined time.
        /// </summary>
        public const string FB_ErrorSetCtrl = nameof(FB_ErrorSetCtrl);

        /// <summary>
        /// hwz: name of auto mode select matrix.
        /// </summary>
        public const string aAutoModeSelectMatrix = nameof(aAutoModeSelectMatrix);

        /// <summary>
        /// hwz: name of manual mode select matrix.
        /// </summary>
        public const string aManualModeSelectMatrix = nameof(aManualModeSelectMatrix);

        /// <summary>
        /// hwz: name of fault reset matrix.
        /// </summary>
        public const string aFaultResetMatrix = nameof(aFaultResetMatrix);

        /// <summary>
        /// hwz: name of release matrix.
        /// </summary>
        public const string aReleaseMatrix = nameof(aReleaseMatrix);

        /// <summary>
        /// hwz: name of any ready to start matrix.
        /// </summary>
        public const string aAnySeqReady2StartMatrix = nameof(aAnySeqReady2StartMatrix);

        /// <summary>
        /// hwz: name of all ready to start matrix.
        /// </summary>
        public const string aAllSeqReady2StartMatrix = nameof(aAllSeqReady2StartMatrix);

        /// <summary>
        /// hwz: name of all automatic release matrix.
        /// </summary>
        public const string aAllSeqAutoRelMatrix = nameof(aAllSeqAutoRelMatrix);

        /// <summary>
        /// hwz: name of all eoc matrix.
        /// </summary>
        public const string aAllSeqEOCMatrix = nameof(aAllSeqEOCMatrix);

        /// <summary>
        /// hwz: name of any time out matrix.
        /// </summary>
        public const string aAnySeqTimeOutMatrix = nameof(aAnySeqTimeOutMatrix);

        /// <summary>
        /// hwz: name of any eoc matrix.
        /// </summary>
        public const string aAnySeqEOCMatrix = nameof(aAnySeqEOCMatrix);

        /// <summary>
        /// hwz: name of any single step matrix.
        /// </summary>
        public const string aAnySeqSingleStepMatrix = nameof(aAnySeqSingleStepMatrix);

        /// <summary>
        /// hwz: name of any cmz fault matrix.
        /// </summary>
        public const string aAnySeqCmzFaultMatrix = nameof(aAnySeqCmzFaultMatrix);

        /// <summary>
        /// hwz: name of any interlock fault matrix.
        /// </summary>
        public const string aAnySeqInterlockFaultMatrix = nameof(aAnySeqInterlockFaultMatrix);

        /// <summary>
        /// hwz: name of any ghost mode on matrix
        /// </summary>
        public const string aAnySeqGhostModeOn = nameof(aAnySeqGhostModeOn);
        /// <summary>
        /// instancename for eoc rising edge
        /// </summary>
        public const string fbRTrigPbEoc = nameof(fbRTrigPbEoc);
        /// <summary>
        /// instance name for global release delay controls
        /// </summary>
        public const string fbTonGlobalRelease = nameof(fbTonGlobalRelease);
        /// <summary>
        /// fuction block for the startup sound alarm
        /// </summary>
        public const string fbTonStartUpAlarm = nameof(fbTonStartUpAlarm);
        /// <summary>
        /// TON, TOF and R_TRIG are the IEC 61131-3 standard on-delay timer, off-delay timer and
        /// rising-edge block types. Their spelling is fixed by the standard, not by this generator,
        /// so they must not be renamed.
        /// </summary>
        public const string TON = nameof(TON);
        public const string TOF = nameof(TOF);
        public const string R_TRIG = nameof(R_TRIG);
        /// <summary>
        /// FB_CmzFault and FB_CMZFault (above) differ only in letter case and emit different text;
        /// they are two separate constants.
        /// </summary>
        public const string FB_CmzFault = nameof(FB_CmzFault);
        public const string FB_SeqStandardBegin = nameof(FB_SeqStandardBegin);
        public const string FB_SeqStandardEnd = nameof(FB_SeqStandardEnd);
        public const string FB_Zone = nameof(FB_Zone);
        public const string stStepMonitoringFB = nameof(stStepMonitoringFB);
        /// <summary>
        /// Ends in an underscore because it is used as a prefix. CreateVariableNameForGroupOutput
        /// appends the group name directly after it.
        /// </summary>
        public const string o_xOutputGroup_ = nameof(o_xOutputGroup_);
        public const string o_xExtension_ = nameof(o_xExtension_);
        public const string xFeedbackStateZone = nameof(xFeedbackStateZone);
        public const string aMatrix = nameof(aMatrix);
        public const string aTemp = nameof(aTemp);
        public const string aStep = nameof(aStep);
        public const string aPb = nameof(aPb);
        public const string aCmz = nameof(aCmz);
        public const string eZoneOperand = nameof(eZoneOperand);
        public const string fbCmzFault = nameof(fbCmzFault);
        public const string fbStandardBegin = nameof(fbStandardBegin);
        public const string fbStandardEnd = nameof(fbStandardEnd);
        public const string nHmiStoredLoopCounter = nameof(nHmiStoredLoopCounter);
        public const string aStepMonitoringFb = nameof(aStepMonitoringFb);
        public const string aEocSteps = nameof(aEocSteps);
        public const string iEndStep = nameof(iEndStep);
        public const string aCrossZone = nameof(aCrossZone);
        public const string aCond = nameof(aCond);
        public const string aCross = nameof(aCross);
        public const string aPaircheckZone = nameof(aPaircheckZone);
        public const string aZ = nameof(aZ);
        public const string aCondZone = nameof(aCondZone);
        public const string fbZone = nameof(fbZone);
        public const string P_xFeedbackState = nameof(P_xFeedbackState);
        public const string M_Input = nameof(M_Input);
        public const string M_Output = nameof(M_Output);
        public const string M_InOutput = nameof(M_InOutput);
        public const string aFeedbackPairCheckInput = nameof(aFeedbackPairCheckInput);
        public const string fbTon = nameof(fbTon);
        public const string xOperandsInitializationDone = nameof(xOperandsInitializationDone);
        public const string stSeqIf = nameof(stSeqIf);
        public const string xDecision = nameof(xDecision);
        public const string stSequenceInterface = nameof(stSequenceInterface);
        /// <summary>
        /// iStepcounter and iStepcounterLastCycle differ from iStepCounter and
        /// iStepCounterLastCycle only by the lower-case c; each pair emits its own spelling.
        /// </summary>
        public const string iStepcounter = nameof(iStepcounter);
        public const string iStepcounterLastCycle = nameof(iStepcounterLastCycle);
        public const string iNumberOfInputs = nameof(iNumberOfInputs);
        public const string iNumberOfOutputs = nameof(iNumberOfOutputs);
        public const string iSeqEndOfCycleStep = nameof(iSeqEndOfCycleStep);
        public const string xSeqCmzFault = nameof(xSeqCmzFault);
        public const string stStepMonitoringMatrix = nameof(stStepMonitoringMatrix);
        public const string aStepMonitoringMatrix = nameof(aStepMonitoringMatrix);
        public const string xOutputTempZ = nameof(xOutputTempZ);
        public const string xJump = nameof(xJump);
        public const string xNoCMZFault = nameof(xNoCMZFault);
        public const string xSeqNoInterlockFault = nameof(xSeqNoInterlockFault);
        public const string xSeqAutomaticReleased = nameof(xSeqAutomaticReleased);
        public const string xSeqEndOfCycleReached = nameof(xSeqEndOfCycleReached);
        /// <summary>
        /// time out.. but defined for all
        /// </summary>
        public const string xHmiMsgStepTimeout = nameof(xHmiMsgStepTimeout);
        /// <summary>
        /// time out in previous step.. but defined for all
        /// </summary>
        public const string xHmiMsgStepTimeoutStored = nameof(xHmiMsgStepTimeoutStored);
        /// <summary>
        /// messagbit for interlock..
        /// </summary>
        public const string xHmiMsgInterlockFault = nameof(xHmiMsgInterlockFault);
        /// <summary>
        /// interlock fault for the step
        /// </summary>
        public const string xSeqInterlockFault = nameof(xSeqInterlockFault);
        /// <summary>
        /// step timeouts for all steps
        /// </summary>
        public const string timStepTimeoutSet = nameof(timStepTimeoutSet);
        /// <summary>
        /// step timeout for sequencestart
        /// </summary>
        public const string timStepTimeoutAdd = nameof(timStepTimeoutAdd);
        /// <summary>
        /// disable TimeoutVar
        /// </summary>
        public const string xDisableTimeout = nameof(xDisableTimeout);
        /// <summary>
        /// Singular xZone is a separate name from xOutputTempZ and xFeedbackStateZone; each emits
        /// its own text.
        /// </summary>
        public const string xZone = nameof(xZone);
        /// <summary>
        /// External bit matrix of the current zone
        /// </summary>
        public const string aLampMatrix = nameof(aLampMatrix);
        /// <summary>
        /// Step matrix of the current zone
        /// </summary>
        public const string aStepMatrix = nameof(aStepMatrix);
        /// <summary>
        /// Temp matrix of the current zone
        /// </summary>
        public const string aTempMatrix = nameof(aTempMatrix);
        public const string aSeqHmiBits = nameof(aSeqHmiBits);
        /// <summary>
        /// Reference to HMI Hardware Zone
        /// </summary>
        public const string refHwzHmi = nameof(refHwzHmi);
        /// <summary>
        /// Reference to Interface Hardware Zone
        /// </summary>
        public const string refHwzIf = nameof(refHwzIf);
        /// <summary>
        /// Reference to HMI Sequence
        /// </summary>
        public const string refSeqHmi = nameof(refSeqHmi);
        /// <summary>
        /// Reference to Interface Sequence
        /// </summary>
        public const string refSeqIf = nameof(refSeqIf);
        public const string iSeqEndStep = nameof(iSeqEndStep);
        /// <summary>
        /// iSeqStepCounter and iSeqStepcounter below differ only in the case of the c, and both
        /// exist as separate strings.
        /// </summary>
        public const string iSeqStepCounter = nameof(iSeqStepCounter);
        public const string xSeqSafetyModeOn = nameof(xSeqSafetyModeOn);
        /// <summary>
        /// stepcounter of the current seq
        /// </summary>
        public const string iSeqStepcounter = nameof(iSeqStepcounter);
        /// <summary>
        /// aSeqPb is distinct from aPb, and aSeqHmiBits from aHmi; no name here is derived from
        /// another.
        /// </summary>
        public const string aSeqPb = nameof(aSeqPb);
        public const string xAction = nameof(xAction);
        public const string xFeedback = nameof(xFeedback);

        /// <summary>
        /// Instance name built from a fixed prefix. For example, "Zone1" gives
        /// "fbHmiBit2Text_Zone1". A null namePart gives just "fbHmiBit2Text_", because
        /// interpolation writes null as empty.
        /// </summary>
        internal static string CreateInstanceFbHmiBit2Text(string namePart)
        {
            return $"fbHmiBit2Text_{namePart}";
        }

        /// <summary>
        /// Appends "_Control" to the zone's controller name. For example, "Hwz1" gives
        /// "Hwz1_Control".
        /// </summary>
        internal static string CreateHwZoneControlItemName(string plcNameHwZone)
        {
            return $"{plcNameHwZone}_Control";
        }

        /// <summary>
        /// Puts the group name directly after the o_xOutputGroup_ prefix with no separator. For
        /// example, "A" gives "o_xOutputGroup_A".
        /// </summary>
        internal static string CreateVariableNameForGroupOutput(string outputGroup)
        {
            return $"{o_xOutputGroup_}{outputGroup}";
        }

        /// <summary>
        /// Uses only LastNamePart of the hierarchy info. For example, "Hwz1" gives "Hwz1_TCMZ". A
        /// null parentInfo throws NullReferenceException.
        /// </summary>
        internal static string CreateHwZoneTcmzProgramName(CodeGenHierarchyInfo parentInfo)
        {
            return $"{parentInfo.LastNamePart}_TCMZ";
        }
    }
}
