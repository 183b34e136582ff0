namespace Bridelor.DataRecord.Data.Common
{
    /// <summary>
    ///     Specifies the different formats or templates available for report generation.
    /// </summary>
    public enum ReportType
    {
        None = 0,
        BridelorDefault = 1000
    }
}
