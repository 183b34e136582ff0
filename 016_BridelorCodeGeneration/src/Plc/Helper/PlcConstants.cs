/*
 * Holds the identifiers that generated Structured Text uses for hardware zone and HMI interface
 * structs, their flags, and local variables and function block instances of the control program.
 * Each constant is the exact spelling written into PLC code.
 */
namespace Bridelor.CodeGeneration.Plc.Helper;

/// <summary>
/// Names of the hardware zone's interface members and control program variables, as the
/// generated code spells them (P_ and the name in capitals).
/// </summary>
internal static class PlcConstants
{
    /// <summary>
    /// HelperCommon writes "stHmiIf" directly into the lamp test line, so renaming this constant
    /// would leave that line on the old name.
    /// </summary>
    internal const string P_STHWZIF = "stHwzIf";
    internal const string P_STHMIIF = "stHmiIf";
    internal const string P_XLAMPTEST = "xLampTest";
    internal const string P_XAUTOMATICMODEON = "xAutomaticModeOn";
    internal const string P_XRELEASE = "xRelease";
    internal const string P_XMANUALMODEON = "xManualModeOn";
    internal const string P_XAUTOMATICSELECTED = "xAutomaticSelected";
    internal const string P_XSAFETYGATELAMP = "xSafetyGateLamp";
    internal const string P_XSAFETYFUNCTIONKEYSWITCH = "xSafetyFunctionKeySwitch";
    internal const string P_XRELEASEPBPRESSED = "xReleasePbPressed";
    internal const string P_XMANUALMODEKEYSWITCH = "xManualModeKeySwitch";
    internal const string P_XHMILAMPTEST = "xHmiLampTest";
    internal const string P_XHMIEOCMODEON = "xHmiEocModeOn";
    internal const string P_XHMIEOCMODEOFF = "xHmiEocModeOff";
    internal const string P_XGLOBALFAULTRESET = "xGlobalFaultReset";
    internal const string P_XFAULTRESETPBPRESSED = "xFaultResetPbPressed";
    internal const string P_XFAULTRESET = "xFaultReset";
    internal const string P_XEOCLAMP = "xEocLamp";
    internal const string P_XEMERGENCYSTOPRELAY = "xEmergencyStopRelay";
    internal const string P_XEMERGENCYSTOPLAMP = "xEmergencyStopLamp";
    internal const string P_XAUTOMATICMODEKEYSWITCH = "xAutomaticModeKeySwitch";
    internal const string P_XAUTOLAMP = "xAutoLamp";
    /// <summary>
    /// The xAnySeq flags are named for one or more sequences and the xAllSeq flags for all of them.
    /// </summary>
    internal const string P_XANYSEQTIMEOUT = "xAnySeqTimeOut";
    internal const string P_XANYSEQSINGLESTEP = "xAnySeqSingleStep";
    internal const string P_XANYSEQREADYTOSTART = "xAnySeqReadyToStart";
    internal const string P_XANYSEQINTERLOCKFAULT = "xAnySeqInterlockFault";
    internal const string P_XANYSEQGHOSTMODEON = "xAnySeqGhostModeOn";
    internal const string P_XANYSEQEOCREACHED = "xAnySeqEocReached";
    internal const string P_XANYSEQCMZFAULT = "xAnySeqCmzFault";
    internal const string P_XALLSEQREADYTOSTART = "xAllSeqReadyToStart";
    internal const string P_XALLSEQEOCREACHED = "xAllSeqEocReached";
    internal const string P_XALLSEQAUTORELEASE = "xAllSeqAutoRelease";
    internal const string P_STHMIHARDWAREZONE = "stHmiHardwareZone";
    /// <summary>
    /// The loops in HelperCommon write "iIndex" as plain text, so this name has to stay in step
    /// with them.
    /// </summary>
    internal const string P_IINDEX = "iIndex";
    /// <summary>
    /// Names of function block instances and of the fatal fault array in the control program.
    /// </summary>
    internal const string P_FBTONSTARTUPALARM = "fbTonStartUpAlarm";
    internal const string P_FBTONGLOBALRELEASE = "fbTonGlobalRelease";
    internal const string P_FBRTRIGPBEOC = "fbRTrigPbEoc";
    internal const string P_AFATALFAULT = "aFatalFault";
}
