namespace Bridelor.DataRecord.Data.BridelorData.Storage;
/// <summary>
///     Specifies the type of CMZ event.
/// </summary>
public enum CmzType
{
    None = 0,
    Standard = 1000,
    Fatal = 2000,
    GateFortress = 3000,
    Warning = 4000,
}
