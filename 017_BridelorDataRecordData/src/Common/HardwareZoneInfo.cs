/*
 * Holds a Guid identifier and a name for one hardware zone.
 */
namespace Bridelor.DataRecord.Data.Common;

internal class HardwareZoneInfo
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
