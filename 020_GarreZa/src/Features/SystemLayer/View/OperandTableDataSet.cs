/*
 * Holds one operand table: one entry per step plus the list of zone descriptions, with the counts
 * read live from the stored lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.SystemLayer.View
{
    internal class OperandTableDataSet
    {
        public int CountZones => ZoneInfos.Count;
        public int CountSteps => TableEntries.Count;

        public OperandTableDataSet(List<OperandTableEntry> entries, List<ZoneInfo> zoneInfos)
        {
            TableEntries = entries;
            ZoneInfos = zoneInfos;
        }

        /// <summary>
        /// These are the caller's lists, stored by reference, so the counts change whenever those
        /// lists change.
        /// </summary>
        public List<OperandTableEntry> TableEntries { get; internal set; }

        public List<ZoneInfo> ZoneInfos { get; internal set; }
    }

    internal class OperandTableEntry
    {
        [Browsable(false)]
        public StepId StepId { get; set; }

        public int Number { get; set; }
        public string StepName { get; set; }
        public string InfoText { get; set; }

        /// <summary>
        /// Zone columns bind to ZoneValues[OperandMatrixIndex], so each zone's index must fall
        /// inside this collection.
        /// </summary>
        [Browsable(false)]
        public ObservableCollection<ZoneValue> ZoneValues { get; set; }
    }
}
