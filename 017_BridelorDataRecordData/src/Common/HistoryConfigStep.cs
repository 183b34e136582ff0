/*
 * Identifies one numbered step of a sequence by Guid, name and number.
 */
namespace Bridelor.DataRecord.Data.Common;

public class HistoryConfigStep
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int Number { get; set; }
}
