/*
 * Zone description; LampIndex is init-only, so it can be set only while the object is being
 * created.
 */
namespace Bridelor.DataRecord.Data.Common
{
    internal class ZoneInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string DisplayText { get; set; }
        public int LampIndex { get; init; }
        public int LampPairIndex { get; set; }
    }
}
