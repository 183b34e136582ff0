/*
 * Step id, name and number, which PlantLookupValues indexes by number for each sequence.
 */
using System;

namespace Bridelor.DataRecord.Data.Common
{
    internal class StepInfo
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
    }
}
