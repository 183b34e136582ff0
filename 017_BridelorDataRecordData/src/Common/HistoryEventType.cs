namespace Bridelor.DataRecord.Data.Common;

/// <summary>
///     Specifies the type of operational event that occurred in the system.
/// </summary>
public enum HistoryEventType
{
    None = 0,
    Interlock = 1000,
    TimeOut = 2000,
    Cmz = 3000,
    CmzFault = 3100,
    CmzGateFortress = 3200,
    CmzWarning = 3300,
}
