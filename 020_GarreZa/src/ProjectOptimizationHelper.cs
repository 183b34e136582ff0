/*
 * Rewrites the memory layout of each sequence in the project's first plant so that zone values are
 * packed by list position. Each step's values are reordered to follow the zone list. Each zone's
 * value index becomes its position, and its lamp numbers are reassigned. Each zone's
 * cross-interlock row is reordered and cut to the new layout. The saving is reported to the output
 * list. The first plant must exist.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Bridelor.Core;

using GarreZa.Pages.Main.View;
using GarreZa.Project.Service;

namespace GarreZa;

internal static class ProjectOptimizationHelper
{
    internal static void ProjectOptimization(ICurrentProjectService _projectService, List<OutputViewEntry> entriesOutput)
    {
        // HwZone based memory layout here
        foreach (var sequence in _projectService.CurrentProjectSettings.BridelorCreatorPlants[0].AllSequences)
        {
            // Sequences without steps are left unchanged and produce no output entry.
            if (sequence.Steps.Count == 0)
            {
                continue;
            }
            // Maps each step to its new value list, ordered by zone position.
            var dicStepValue = new Dictionary<BridelorCreatorStepBase, ObservableCollection<int>>();
            // Maps each zone object to its position in the sequence's zone list, which becomes its
            // new value index.
            var dicOldNewZones = new Dictionary<BridelorCreatorZoneBase, int>();
            var lstMxic = new List<ProjectOptimizationMxic>();

            int stepZoneValueCount = 0;
            // First recalculate the new memory layout for 
            // 1. Steps
            // 2. Valves (ZoneValueIndex)
            foreach (var step in sequence.Steps)
            {
                var stepZoneValue = new ObservableCollection<int>();
                var valveCount = sequence.Zones.Count;
                // Slot idx of the new list takes the value the step held at the zone's old index.
                // For example, with zones [A at old index 3, B at old index 0], a step's new list
                // is [old[3], old[0]].
                for (int idx = 0; idx < valveCount; idx++)
                {

                    // Where does the data in the list sit before reassigning
                    var oldZoneValueIndex = sequence.Zones[idx].ZoneValueIndex;

                    // Get the data in memory
                    var valueInMemory = step.ZoneValues[oldZoneValueIndex];

                    // Store in re-reassigning cachec list
                    stepZoneValue.Add(valueInMemory);

                    // Dictionary for developing the mxic cache list, only fill it once
                    if (!dicOldNewZones.ContainsKey(sequence.Zones[idx]))
                    {
                        // If the same zone object appears twice in the list, only its first
                        // position is kept.
                        dicOldNewZones.Add(sequence.Zones[idx], idx);
                    }
                }
                // The reported slot count is taken from the last step's original value list.
                stepZoneValueCount = step.ZoneValues.Count;
                dicStepValue.Add(step, stepZoneValue);
            }

            // Lamps are numbered in pairs from 11 in zone order: the first zone gets 11 and 12,
            // the second 13 and 14, and so on.
            int lamp = 11;
            // Reassign memory layout to each elements in zone array
            foreach (var zone in sequence.Zones)
            {
                // Get related new zone address from cache dictionary
                var newZoneValueIndex = dicOldNewZones[zone];
                // The old index and a copy of the interlock row are captured before the zone is
                // changed. The copy matters because each row is cleared before it is rebuilt
                // below.
                var oldZoneValueIndex = zone.ZoneValueIndex;
                lstMxic.Add(new ProjectOptimizationMxic()
                {
                    OldZoneValueIndex = oldZoneValueIndex,
                    NewZoneValueIndex = newZoneValueIndex,
                    MxicValues = new ObservableCollection<bool>(zone.ZoneCrossInterlockValues.Select(x => x)),
                });
                if (newZoneValueIndex < 0)
                {
                    throw new InvalidOperationException($"Variable \"newZoneValueIndex\" is small than zero from cache dictionary");
                }
                // The new index assigned here is what the next loop uses to find each zone's own
                // snapshot.
                zone.ZoneValueIndex = newZoneValueIndex;
                zone.Lamp = lamp++;
                zone.LampPair = lamp++;
            }

            // Reassign mxic memory layout
            foreach (var zone in sequence.Zones)
            {
                // Each row is cleared and then rebuilt, so it ends with exactly one entry per
                // zone.
                zone.ZoneCrossInterlockValues.Clear();
                // New indices are unique list positions, so this finds exactly the zone's own
                // snapshot.
                var itemWithNewZoneValueIndex = lstMxic.SingleOrDefault(m => m.NewZoneValueIndex == zone.ZoneValueIndex);
                var mxicValsWithNewZoneValueIndex = itemWithNewZoneValueIndex.MxicValues;

                foreach (var mxic in lstMxic)
                {
                    // Entry j of the rebuilt row is the old value at zone j's old index. For zones
                    // [A at old index 3, B at old index 0], A's row becomes [A.old[3], A.old[0]].
                    bool valItemWithNewZoneValueIndex = mxicValsWithNewZoneValueIndex[mxic.OldZoneValueIndex];
                    zone.ZoneCrossInterlockValues.Add(valItemWithNewZoneValueIndex);
                }
            }

            // Reassign step memory layout
            foreach (var step in sequence.Steps)
            {
                var newZoneValue = dicStepValue[step];
                if (newZoneValue == null)
                {
                    throw new InvalidOperationException($"Variable \"newZoneValue\" is null from cache dictionary");
                }
                // Steps receive their new value lists only after the zones have been updated.
                step.SetNewZoneValuesCollection(newZoneValue);
            }
            double savePercentage;
            // With no value slots, the saving is reported as 0 so there is no division by zero.
            if (stepZoneValueCount == 0)
            {
                savePercentage = 0.0;
            }
            else
            {
                // Convert.ToInt32 rounds to the nearest whole number, with halves going to even.
                // For example, 4 zones over 16 slots gives 75, and 3 zones over 8 slots gives
                // 62.5, which becomes 62.
                savePercentage = Convert.ToInt32(100 - (Convert.ToDouble(sequence.Zones.Count) / Convert.ToDouble(stepZoneValueCount) * 100));
            }
            // The message shows the sequence path, then the saving, then the old slot count and
            // the new zone count.
            OutputViewEntry info = OutputViewEntry.Info($"Memory layout of sequence '{sequence.ParentHwZone.Name}\\{sequence.Name}' optimized by {savePercentage}%  ({stepZoneValueCount}|{sequence.Zones.Count})");
            entriesOutput.Add(info);
        }
    }
}

/// <summary>
/// A zone's old and new value index together with a copy of its cross-interlock row, taken before
/// the layout is rewritten.
/// </summary>
internal class ProjectOptimizationMxic
{
    public int OldZoneValueIndex { get; set; }

    public int NewZoneValueIndex { get; set; }

    public ObservableCollection<bool> MxicValues { get; set; }
}
