/*
 * Kinds of source element from Plant through Cmz, with None as the zero default.
 */
namespace Bridelor.DataRecord.Data.Common
{
    public enum SourceType
    {
        None = 0,
        Plant = 1000,
        HardwareZone = 2000,
        Sequence = 3000,
        Step = 4000,
        Zone = 5000,
        Cmz = 6000,
    }
}
