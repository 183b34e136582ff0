/*
 * A plain data holder that pairs a zone id with an operand and that operand's matrix index.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.SystemLayer.View
{
    public class CellValue
    {
        public ZoneId ZoneId { get; set; }
        public int Operand { get;set; }
        public int OperandMatrixIndex { get; set; }
    }
}
