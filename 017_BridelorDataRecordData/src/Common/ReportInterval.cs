namespace Bridelor.DataRecord.Data.Common
{
    /// <summary>
    ///     Defines the regular intervals at which reports are generated.
    /// </summary>
    public enum ReportInterval
    {
        None = 0,
        Day = 1000,
        Hour = 2000
    }
}
