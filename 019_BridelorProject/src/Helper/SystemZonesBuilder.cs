/*
 * Adds or renames the system zones used by timer, cross-sequence and decision steps, and sets a
 * "SystemSeqCheck" operand for each such step's zone. Callers create the builder with the step
 * lookup, call SetOldZones and SetOldOperands, then call Build with the steps whose zones are to
 * be handled. Build derives the next free matrix index from the old zones and appends new zones
 * from there. It then renumbers all zones into a gap-free range through ZoneHelper.ReOrderZones
 * and returns copies of the old collections carrying the new zone and operand lists.
 */
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Bridelor.Project.Helper
{
    internal class SystemZonesBuilder
    {
        /// <summary>
        /// Build checks this flag rather than the field, so a null collection passed to SetOldZones
        /// still counts as set.
        /// </summary>
        private bool _oldZonesSet = false;
        private ZoneCollectionDto _oldZones;

        /// <summary>
        /// Plays the same role as _oldZonesSet, for the operand collection.
        /// </summary>
        private bool _oldOperandsSet = false;
        private ZoneOperandCollectionDto _oldOperands;

        /// <summary>
        /// This is the step lookup given at creation. Zone handling reads only the steps listed in
        /// remainingSteps, while operand handling walks every entry.
        /// </summary>
        private Dictionary<StepId, StepDto> Steps { get; }

        private SystemZonesBuilder(Dictionary<StepId, StepDto> steps)
        {
            Steps = steps;
        }

        /// <summary>
        /// The constructor is private, so instances come only from this factory.
        /// </summary>
        public static SystemZonesBuilder Create(Dictionary<StepId, StepDto> steps)
        {
            return new SystemZonesBuilder(steps);
        }

        /// <summary>
        /// Returns the same instance so the setters can be chained before Build.
        /// </summary>
        public SystemZonesBuilder SetOldZones(ZoneCollectionDto collection)
        {
            _oldZones = collection;
            _oldZonesSet = true;
            return this;
        }
        public SystemZonesBuilder SetOldOperands(ZoneOperandCollectionDto assignValue)
        {
            _oldOperands = assignValue;
            _oldOperandsSet = true;
            return this;
        }

        /// <summary>
        /// Throws ArgumentException if either setter has not been called. The order of the two
        /// setter calls does not matter.
        /// </summary>
        public SystemZoneResult Build(HashSet<StepId> remainingSteps)
        {
            if (!_oldZonesSet)
            {
                throw new ArgumentException("SetOldZones() must be set.");
            }
            if (!_oldOperandsSet)
            {
                throw new ArgumentException("SetOldOperands() must be set.");
            }
            return HandleSystemZones(Steps, _oldZones, _oldOperands, remainingSteps);
        }

        /// <summary>
        /// Can also be called directly with explicit arguments, which bypasses the setter checks in
        /// Build.
        /// </summary>
        public SystemZoneResult HandleSystemZones(Dictionary<StepId, StepDto> steps, ZoneCollectionDto oldZones, ZoneOperandCollectionDto oldOperands, HashSet<StepId> remainingSteps)
        {
            // New zones are numbered after the highest existing index. For example, existing
            // indices 0, 3 and 7 give 8, and with no zones this is 1.
            int nextIndex = GetLastIndex(oldZones.Zones) + 1;
            // Zones are built before operands, but neither step reads the other's output; both
            // work from the same step lookup.
            var newZones = ManageSystemZones(steps, oldZones, remainingSteps, nextIndex);
            // Operands are derived from all steps, not only from remainingSteps.
            var zoneOperands = ManageOperands(steps, oldOperands);

            // Reordering turns the provisional indices into a consecutive range starting at 0,
            // keeping the relative order of the zones.
            var reorderedZones = ZoneHelper.ReOrderZones(newZones);

            // The records are copied with `with`, so the collections passed to the setters keep
            // their old zone and operand lists.
            return new SystemZoneResult
            {
                ModifiedZones = oldZones with { Zones = reorderedZones },
                ModifiedZoneOperands = oldOperands with { Operands = zoneOperands}
            };
        }

        /// <summary>
        /// Starts from every old operand, then sets an operand for each timer, cross-sequence and
        /// decision step. An existing entry for the same step and zone is overwritten, and all
        /// other old entries are kept.
        /// </summary>
        private List<ZoneOperandDto> ManageOperands(Dictionary<StepId, StepDto> steps, ZoneOperandCollectionDto oldOperands)
        {
            // Keyed by the step and zone pair, so one step can hold operands for several zones.
            var operandLookup = new LookupTable<StepId, ZoneId, ZoneOperandDto>();
            foreach (var item in oldOperands.Operands)
            {
                operandLookup[item.StepId, item.ZoneId] = item;

            }
            foreach (var step in steps)
            {
                var stepDto = step.Value;
                // Each step type maps to exactly one zone field, and steps of any other type add
                // no operand.
                if (stepDto.SpecificInfo.StepType == StepType.Timer)
                {
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.TimerZone] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.TimerZone, "SystemSeqCheck");
                }
                else if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceSenderSetter)
                {
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter, "SystemSeqCheck");
                }
                else if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceSenderGetter)
                {
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter, "SystemSeqCheck");
                }
                else if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceReceiverSetter)
                {
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter, "SystemSeqCheck");
                }
                else if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceReceiverGetter)
                {
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter, "SystemSeqCheck");
                }
                else if (stepDto.SpecificInfo.StepType == StepType.Decision)
                {
                    // A decision step gets an operand only for its XOR zone, not for its path
                    // zones.
                    operandLookup[stepDto.Id, stepDto.SpecificInfo.ZoneDecisionXor] = Operand.Set(stepDto.Id, stepDto.SpecificInfo.ZoneDecisionXor, "SystemSeqCheck");
                }
            }

            // The returned list holds the kept old operands together with the newly set ones.
            return operandLookup.ToList();
        }

        /// <summary>
        /// Returns the largest ZoneMatrixIndex, but never less than 0, because the scan starts at
        /// 0; negative indices therefore cannot lower the result.
        /// </summary>
        private int GetLastIndex(IEnumerable<ZoneDto> zones)
        {
            int lastIndex = 0;
            foreach (var zone in zones)
            {
                if(zone.ZoneMatrixIndex > lastIndex)
                {
                    lastIndex = zone.ZoneMatrixIndex;
                }
            }
            return lastIndex;
        }

        /// <summary>
        /// Works on a dictionary of the old zones keyed by id and returns it with system zones
        /// renamed or added. Each newly added zone takes nextIndex and then increments it, so new
        /// zones get consecutive indices in the order remainingSteps is enumerated.
        /// </summary>
        private Dictionary<ZoneId, ZoneDto> ManageSystemZones(Dictionary<StepId, StepDto> steps, ZoneCollectionDto oldZones, HashSet<StepId> remainingSteps, int nextIndex)
        {
            // ToDictionary throws if two old zones share an id.
            var newZones = oldZones.Zones.ToDictionary(item => item.Id);

            foreach (var key in remainingSteps)
            {
                // Every id in remainingSteps must be a key of steps, otherwise the dictionary
                // indexer throws.
                var stepDto = steps[key];

                if (stepDto.SpecificInfo.StepType == StepType.Timer)
                {
                    // The zone name is the system prefix for the step type followed by the step
                    // name.
                    var systemZoneTime = SystemZoneInfo.GetZonePrefix(SystemZoneType.Timer) + stepDto.Name;

                    // An existing zone is only renamed: its index, types and other settings are
                    // kept, and nextIndex is not advanced.
                    if (newZones.ContainsKey(stepDto.SpecificInfo.TimerZone))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.TimerZone];
                         newZones[stepDto.SpecificInfo.TimerZone] = zoneDto with { Name = systemZoneTime };
                    }
                    else
                    {
                        // A missing timer zone is created as an InOut zone at the next index.
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.TimerZone)
                            .SetZoneName(systemZoneTime)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.Timer)
                            .SetZoneType(ZoneType.InOut)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.TimerZone, oper);
                        nextIndex++;
                    }
                }
                // Sender setter zones are created like timer zones, as InOut zones without
                // SetInputInverted.
                if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceSenderSetter)
                {
                    var systemZoneCrossSequence = SystemZoneInfo.GetZonePrefix(SystemZoneType.CrossSequenceSenderSetter) + stepDto.Name;

                    if (newZones.ContainsKey(stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter];
                        newZones[stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter] = zoneDto with { Name = systemZoneCrossSequence };
                    }
                    else
                    {
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter)
                            .SetZoneName(systemZoneCrossSequence)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.CrossSequenceSenderSetter)
                            .SetZoneType(ZoneType.InOut)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneCrossSequenceSenderSetter, oper);
                        nextIndex++;
                    }
                }
                // Sender getter zones are created as In zones with an inverted input.
                if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceSenderGetter)
                {
                    var systemZoneCrossSequence = SystemZoneInfo.GetZonePrefix(SystemZoneType.CrossSequenceSenderGetter) + stepDto.Name;

                    if (newZones.ContainsKey(stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter];
                        newZones[stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter] = zoneDto with { Name = systemZoneCrossSequence };
                    }
                    else
                    {
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter)
                            .SetZoneName(systemZoneCrossSequence)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.CrossSequenceSenderGetter)
                            .SetZoneType(ZoneType.In)
                            .SetInputInverted(true)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneCrossSequenceSenderGetter, oper);
                        nextIndex++;
                    }
                }
                // Receiver setter zones are created as InOut zones with an inverted input.
                if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceReceiverSetter)
                {
                    var systemZoneCrossSequence = SystemZoneInfo.GetZonePrefix(SystemZoneType.CrossSequenceReceiverSetter) + stepDto.Name;

                    if (newZones.ContainsKey(stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter];
                        newZones[stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter] = zoneDto with { Name = systemZoneCrossSequence };
                    }
                    else
                    {
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter)
                            .SetZoneName(systemZoneCrossSequence)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.CrossSequenceReceiverSetter)
                            .SetZoneType(ZoneType.InOut)
                            .SetInputInverted(true)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneCrossSequenceReceiverSetter, oper);
                        nextIndex++;
                    }
                }
                // Receiver getter zones are created as In zones without SetInputInverted.
                if (stepDto.SpecificInfo.StepType == StepType.CrossSequenceReceiverGetter)
                {
                    var systemZoneCrossSequence = SystemZoneInfo.GetZonePrefix(SystemZoneType.CrossSequenceReceiverGetter) + stepDto.Name;

                    if (newZones.ContainsKey(stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter];
                        newZones[stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter] = zoneDto with { Name = systemZoneCrossSequence };
                    }
                    else
                    {
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter)
                            .SetZoneName(systemZoneCrossSequence)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.CrossSequenceReceiverGetter)
                            .SetZoneType(ZoneType.In)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneCrossSequenceReceiverGetter, oper);
                        nextIndex++;
                    }
                }
                // A decision uses five zones: two path zones, an inverted partner for each path,
                // and an XOR zone.
                if (stepDto.SpecificInfo.StepType == StepType.Decision)
                {
                    // Only Path1 is checked. When it exists, Path2 and XOR must exist as well, or
                    // the indexer throws; those three are renamed, while the two inverted partner
                    // zones keep their names.
                    if (newZones.ContainsKey(stepDto.SpecificInfo.ZoneDecisionPath1))
                    {
                        var zoneDto = newZones[stepDto.SpecificInfo.ZoneDecisionPath1];
                        newZones[stepDto.SpecificInfo.ZoneDecisionPath1] = zoneDto with { Name = SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath1) + stepDto.Name };
                        zoneDto = newZones[stepDto.SpecificInfo.ZoneDecisionPath2];
                        newZones[stepDto.SpecificInfo.ZoneDecisionPath2] = zoneDto with { Name = SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath2) + stepDto.Name };
                        zoneDto = newZones[stepDto.SpecificInfo.ZoneDecisionXor];
                        newZones[stepDto.SpecificInfo.ZoneDecisionXor] = zoneDto with { Name = SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionXOR) + stepDto.Name };
                    }
                    else
                    {
                        // Each path zone is linked to its inverted partner through
                        // SetSystemZoneType, and the partner links back, so each pair refers to
                        // each other.
                        var oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneDecisionPath1)
                            .SetZoneName(SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath1) + stepDto.Name)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.DecisionPath1, stepDto.SpecificInfo.ZoneDecisionPath1Inv)
                            .SetZoneType(ZoneType.In)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneDecisionPath1, oper);
                        nextIndex++;

                        // Inverted partners use ZoneType.InputInverted with the inverted-input
                        // flag set.
                        oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneDecisionPath1Inv)
                            .SetZoneName(SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath1Inv) + stepDto.Name)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.DecisionPath1Inv, stepDto.SpecificInfo.ZoneDecisionPath1)
                            .SetZoneType(ZoneType.InputInverted)
                            .SetInputInverted(true)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneDecisionPath1Inv, oper);
                        nextIndex++;


                        oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneDecisionPath2)
                            .SetZoneName(SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath2) + stepDto.Name)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.DecisionPath2, stepDto.SpecificInfo.ZoneDecisionPath2Inv)
                            .SetZoneType(ZoneType.In)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneDecisionPath2, oper);
                        nextIndex++;

                        oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneDecisionPath2Inv)
                            .SetZoneName(SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionPath2Inv) + stepDto.Name)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.DecisionPath2Inv, stepDto.SpecificInfo.ZoneDecisionPath2)
                            .SetZoneType(ZoneType.InputInverted)
                            .SetInputInverted(true)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneDecisionPath2Inv, oper);
                        nextIndex++;

                        // The five zones are added in this order. With nextIndex 8, for example,
                        // they get Path1 8, Path1Inv 9, Path2 10, Path2Inv 11 and XOR 12, leaving
                        // nextIndex at 13.
                        oper = SystemZoneBuilder.Create(stepDto.SpecificInfo.ZoneDecisionXor)
                            .SetZoneName(SystemZoneInfo.GetZonePrefix(SystemZoneType.DecisionXOR) + stepDto.Name)
                            .SetIndex(nextIndex)
                            .SetSystemZoneType(SystemZoneType.DecisionXOR)
                            .SetZoneType(ZoneType.In)
                            .Build();

                        newZones.Add(stepDto.SpecificInfo.ZoneDecisionXor, oper);
                        nextIndex++;
                    }
                }

            }

            // Indices here may still contain gaps or repeats carried over from the old zones;
            // HandleSystemZones reorders them afterwards.
            return newZones;
        }
    }
}
