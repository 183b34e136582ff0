/*
 * Mutable sequence description; PlantLookupValues fills only Id and Name, leaving PlcName null and
 * SizeAHmiArray zero.
 */
using Calsavex.PlcOpen;

namespace Bridelor.DataRecord.Data.Common
{
    public class SequenceInfo
    {
        public Guid Id { get; set; }
        public string PlcName { get; set; }
        public string Name { get; set; }
        public int SizeAHmiArray { get; set; }
        public SequenceInfo()
        {
            
        }
    }
}
