namespace Bridelor.DataRecord.Data.BridelorData.Storage;

/// <summary>
///     Defines the types of sequence events that can be logged in the system.
/// </summary>
public enum SequenceEventType
{
    None = 0,
    StepChange = 1,
    ModeChange = 2,
    SequenceCheck = 3,
    Interlock = 4,
    MonitoringCheck = 5,
    Paircheck = 6,
    StepTimeOut = 7,
    ManualPB = 8,
    Mxic = 9,
}
