namespace Bridelor.Core
{
    /// <summary>
    /// PLC data type of a parameter or CMZ. The numbers follow Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes,
    /// so the upgrade can carry a value over by its number; the mixed-case names are older spellings of the same types.
    /// </summary>
    public enum ParameterTwinCatType
    {
        NONE = 0, BOOL = 1, BYTE = 2, WORD = 3, DWORD = 4, SINT = 6, USINT = 7, INT = 8, UINT = 9, DINT = 10, UDINT = 11,
        LINT = 12, ULINT = 13, REAL = 14, LREAL = 15, TIME = 16, STRING = 20,
        Void = NONE, Bool = BOOL, Boolean = BOOL, Byte = BYTE, Word = WORD, DWord = DWORD, SInt = SINT, USInt = USINT, Int = INT,
        UInt = UINT, DInt = DINT, UDInt = UDINT, LInt = LINT, ULInt = ULINT, Real = REAL, LReal = LREAL, Time = TIME, String = STRING,
    }

    /// <summary>What an output zone drives in a step.</summary>
    public enum BridelorCreatorZoneSignalMode { Nothing, True, False, Oszillate, Digital, AnalogValue, AnalogParameter, ParameterList, Boolean }

    /// <summary>Where an input zone takes its value from.</summary>
    public enum BridelorCreatorZoneSignalModeIn { Unchanged, True, False, PlcInput, Expression, Digital, AnalogValue, AnalogParameter, ParameterInput, ParameterList, Boolean }

    /// <summary>Comparison of an analog input with its set point.</summary>
    public enum BridelorCreatorZoneAnalogFunction
    {
        EqualToValue, GreaterAsValue, EqualOrGreaterAsValue, LessAsValue, EqualOrLessAsValue, GreaterEqualSmallerValue,
        Equals = EqualToValue, GreaterThan = GreaterAsValue, GreaterEquals = EqualOrGreaterAsValue, LessThan = LessAsValue, LessEquals = EqualOrLessAsValue, Window = GreaterEqualSmallerValue,
    }

    /// <summary>How the studio talks to the target (numbers as in Bridelor.Project's TargetSystemCommunicationType; TwinCat3 is ADS).</summary>
    public enum BridelorCreatorTargetSystemCommunication { ADS = 0, OpcUa = 1, TwinCat3 = ADS }

    /// <summary>The target systems offered (numbers as in Bridelor.Project's TargetSystemModel where one matches).</summary>
    public enum BridelorCreatorTargetSystemsInternal
    {
        BeckhoffTwinCAT3 = 0, BeckhoffTwinCAT3OpcUa = 1, Bridelor_CtrlX_LogicWorkbench = 2, Bridelor_CtrlX_SafeLogicWorkbench = 3, KebaDU3x0 = 12, CustomOpcUa = 700_000,
    }

    public enum BridelorCreatorStepType { Step, Timer, Jump, JumpAbsolute, Loop, Decision, CrossSequence, CrossSequenceSlave }

    /// <summary>Direction of a parameter list (numbers as in Bridelor.Project's ParameterListType).</summary>
    public enum BridelorParameterListType { Input = 1, Output = 2 }

    /// <summary>Direction of a parameter (numbers as in Bridelor.Project's ParameterType).</summary>
    public enum BridelorCreatorParameterType { Input = 1, Output = 2 }

    /// <summary>The three fault collections of a plant or hardware zone.</summary>
    public enum CmzFaultMode { FatalFaults, GateFortressFaults, WarningFaults }

    public enum CmzParameterMode { Disabled, Enabled, Analog, Digital, List, Comment, StartupActive, StartupInactive, Equals }

    public enum CMZExpressionMode { }

    /// <summary>How the HMI shows a boolean parameter.</summary>
    public enum VarButtonMode { Ignore, On, Off, Switch, Toggle }

    /// <summary>Zones a special step adds to the system layer (numbers as in Bridelor.Project's SystemZoneType).</summary>
    public enum BridelorCreatorSystemZoneType
    {
        DecisionPath1 = 0, DecisionPath2 = 2, CrossSequenceMasterSetter = 5, CrossSequenceMasterGetter = 6, CrossSequenceSlaveSetter = 7, CrossSequenceSlaveGetter = 8,
        Timer = 9, RepeaterSet = 10, RepeaterReset = 11, None = 12,
    }

    /// <summary>Version of the PLC basic library the generated code is written for.</summary>
    public enum BridelorCreatorBasicLibVersion { V0, V302, BasicLibVersion3_3, Latest, BridelorBasic302 = V302 }

    /// <summary>Merge_User_Code keeps a backup of the code written by hand before generated code replaces it; 0 (the default) replaces it without one.</summary>
    public enum EnumIoLogicEditOption { Merge_User_Code = 1 }

    /// <summary>Level a parameter is defined on.</summary>
    public enum BridelorCreatorParameterLayer { Global, HwZone, Sequence }

    /// <summary>Languages of the HMI texts, by Windows LCID (as Bridelor.Project's LanguageCodeIdentifier).</summary>
    public enum LanguageId
    {
        Czech = 1029, Danish = 1030, German = 1031, Greek = 1032, English = 1033, Finnish = 1035, French = 1036, Hungarian = 1038,
        Italian = 1040, Japanese = 1041, Korean = 1042, Dutch = 1043, Norwegian = 1044, Polish = 1045, PortugueseBrazil = 1046,
        Romanian = 1048, Russian = 1049, Swedish = 1053, Turkish = 1055, Chinese = 2052, EnglishUk = 2057, Portuguese = 2070, Spanish = 3082,
    }

    public enum OpcUaSecurityModes { None, Sign, SignAndEncrypt }

    public enum OpcUaSecurityPolicies { None, Basic256, Basic256Sha256, Aes256Sha256RsaPss }
}
