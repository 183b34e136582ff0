/*
 * Builds the HMI process value definition tree from code generation results in three levels: the
 * plant, each of its hardware zones, and each sequence in a zone. Each level is filled by calling
 * getters on the matching code generation object, passing the same target system info down
 * unchanged. Overloaded Map methods turn the project id types into the Ids wrapper types by
 * carrying over the Guid, and turn each CodeGenerationVariable into a VariableDefinition. Only the
 * first plant of the result is read. A second entry point flattens the parameter process values of
 * all three levels into one dictionary keyed by ParameterId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using Calsavex.Shared.Types.Json;
using Bridelor.CodeGeneration.CodeGeneration.GenerationResult;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Ids = GarreZa.Hmi.Common.BridelorProject.Ids;
using WellknownIds = GarreZa.Hmi.Common.BridelorProject.WellknownIds;

namespace GarreZa.Generation
{
    /// <summary>
    /// Holds no fields, so its methods share no state and can be called in any order. Callers
    /// outside the class use the plant-level GenerateProcessValueDefinitions,
    /// GetAllParameterProcessValues and the single-variable Map.
    /// </summary>
    internal static class HmiProcessValueHelper
    {
        /// <summary>
        /// Plant-level entry point. It builds the hardware zone subtree first. It then maps the
        /// plant's own parameter and CMZ dictionaries and the plant-wide signals: fault reset, step
        /// reset, automatic release, lamp test and license valid.
        /// </summary>
        internal static ProcessValuesPlantDefinition GenerateProcessValueDefinitions(CodeGenerationObjectsGlobal result,
            TargetSystemInfoDto targetSystemInfoDto)
        {
            // First() throws InvalidOperationException when Plants is empty, and any further
            // plants are ignored, as in GetAllParameterProcessValues.
            var plant = result.Plants.First().Value;

            // Filled before the plant object is created so it can be wrapped in a
            // DictionarySerializer below.
            var hwZones = new Dictionary<Ids.VelreNiaHardwareZoneId, ProcessValuesHardwareZoneDefinition>();

            foreach (var hwz in plant.HwZones)
            {
                // The key is rebuilt from the Guid of the source zone id. Dictionary.Add throws
                // ArgumentException if the same wrapper id is added twice. The private overload
                // called here builds that zone's sequences in turn.
                hwZones.Add(new Ids.VelreNiaHardwareZoneId(hwz.Key.Guid),
                    GenerateProcessValueDefinitions(hwz.Value, targetSystemInfoDto));
            }

            // Dictionary-shaped values are wrapped in DictionarySerializer, and single signals are
            // plain VariableDefinitions from Map, each with a newly generated VariableId.
            return new ProcessValuesPlantDefinition()
            {
                Parameters = new DictionarySerializer<Ids.VelreNiaParameterId, VariableDefinition>(
                    Map(plant.GetParameterProcessValues(targetSystemInfoDto))),
                Tcmzs = new DictionarySerializer<Ids.VelreNiaCmzId, VariableDefinition>(
                    Map(plant.GetCmzProcessValues(targetSystemInfoDto))),
                HardwareZones = new DictionarySerializer<Ids.VelreNiaHardwareZoneId, ProcessValuesHardwareZoneDefinition>(
                    hwZones),
                GlobalReset = Map(plant.GetProcessValueHmiFaultReset(targetSystemInfoDto)),
                GlobalSequenceStepReset =
                    Map(plant.GetProcessValueHmiStepReset(targetSystemInfoDto)),
                GlobalAutomaticRelease =
                    Map(plant.GetProcessValueHmiAutomaticRelease(targetSystemInfoDto)),
                LampTest = Map(plant.GetProcessValueHmiLampTest(targetSystemInfoDto)),
                LicenseValid = Map(plant.GetProcessValueHmiLicenseValid(targetSystemInfoDto))
            };
        }
        
        /// <summary>
        /// Gathers the parameter process values of the plant, every hardware zone and every
        /// sequence of each zone. It adds them into the dictionary returned by the plant's
        /// GetParameterProcessValues and returns that same dictionary, without copying it. Because
        /// Add is used, a ParameterId that appears at two levels throws ArgumentException.
        /// </summary>
        public static Dictionary<ParameterId, CodeGenerationVariable> GetAllParameterProcessValues(CodeGenerationObjectsGlobal result, TargetSystemInfoDto targetSystemInfo)
        {
            var plant = result.Plants.First().Value;

            Dictionary<ParameterId, CodeGenerationVariable> retVal = plant.GetParameterProcessValues(targetSystemInfo);
            
            // Adds zone by zone: first the zone's own parameters, then those of each of its
            // sequences. For example, a plant with 2 parameters and one zone with 1 parameter and
            // two sequences of 3 each yields 2 + 1 + 3 + 3 = 9 entries.
            foreach (var hwz in plant.HwZones)
            {
                var subDictBack = hwz.Value.GetParameterProcessValues(targetSystemInfo);
                
                foreach (var item in subDictBack)
                {
                    retVal.Add(item.Key, item.Value);
                }
                
                // Sequences are only reached through their hardware zone; the plant has no direct
                // sequence list here.
                foreach (var seq in hwz.Value.Sequences)
                {
                    var subDictBackSeq = seq.Value.GetParameterProcessValues(targetSystemInfo);
                    
                    foreach (var item in subDictBackSeq)
                    {
                        retVal.Add(item.Key, item.Value);
                    }
                }
            }
            
            return retVal;
        }

        /// <summary>
        /// Hardware zone level, called once per zone by the plant-level overload. It produces the
        /// zone's parameters, CMZ values, nested sequences, mode signals, lamps and the aggregated
        /// any/all-sequence flags.
        /// </summary>
        private static ProcessValuesHardwareZoneDefinition GenerateProcessValueDefinitions(
            CodeGenerationObjectsHwZone hwz, TargetSystemInfoDto targetSystemInfoDto)
        {
            // Built first so the finished sequence definitions can be placed in the zone object.
            // Keys are rebuilt from the Guid of each source sequence id.
            var sequences = new Dictionary<Ids.VelreNiaSequenceId, ProcessValuesSequenceDefinition>();

            foreach (var seq in hwz.Sequences)
            {
                sequences.Add(new Ids.VelreNiaSequenceId(seq.Key.Guid),
                    GenerateProcessValueDefinitions(seq.Value, targetSystemInfoDto));
            }

            // Each getter is called with the same target system info. Every single signal passes
            // through Map(CodeGenerationVariable), so each one gets its own new VariableId.
            return new ProcessValuesHardwareZoneDefinition()
            {
                Parameters = new DictionarySerializer<Ids.VelreNiaParameterId, VariableDefinition>(
                    Map(hwz.GetParameterProcessValues(targetSystemInfoDto))),
                Tcmzs = new DictionarySerializer<Ids.VelreNiaCmzId, VariableDefinition>(
                    Map(hwz.GetCmzProcessValues(targetSystemInfoDto))),
                Sequences = new DictionarySerializer<Ids.VelreNiaSequenceId, ProcessValuesSequenceDefinition>(
                    sequences),
                AutomaticMode = Map(hwz.GetProcessValueAutomaticMode(targetSystemInfoDto)),
                ManualMode = Map(hwz.GetProcessValueManualMode(targetSystemInfoDto)),
                HardwareZoneAutomaticRelease =
                    Map(hwz.GetProcessValueHmiAutomaticRelease(targetSystemInfoDto)),
                EocMode = Map(hwz.GetProcessValueEocMode(targetSystemInfoDto)),
                EocModeIsOn = Map(hwz.GetProcessValueEocModeIsOn(targetSystemInfoDto)),
                EocModeIsOff = Map(hwz.GetProcessValueEocModeIsOff(targetSystemInfoDto)),
                AnySequencesReady = Map(hwz.GetProcessValueAnySeqReadyToStart(targetSystemInfoDto)),
                AllSequencesReady = Map(hwz.GetProcessValueAllSeqReadyToStart(targetSystemInfoDto)),
                AutomaticLamp = Map(hwz.GetProcessValueAutoLamp(targetSystemInfoDto)),
                SafetyGateLamp = Map(hwz.GetProcessValueSafetyGateLamp(targetSystemInfoDto)),
                EmergencyStopLamp = Map(hwz.GetProcessValueEmergencyStopLamp(targetSystemInfoDto)),
                EocReachedLamp = Map(hwz.GetProcessValueEocLamp(targetSystemInfoDto)),
                AnySeqEocReached = Map(hwz.GetProcessValueAnyEocReached(targetSystemInfoDto)),
                AnySeqGhostMode = Map(hwz.GetProcessValueAnyGhostMode(targetSystemInfoDto)),
                AnySeqSingleStep = Map(hwz.GetProcessValueAnySingleStep(targetSystemInfoDto)),
                AnySeqTimeout = Map(hwz.GetProcessValueAnySeqTimeout(targetSystemInfoDto)),
                AllSequencesAutomaticRelease =
                    Map(hwz.GetProcessValueAllSequencesAutomaticRelease(targetSystemInfoDto)),
                AnySeqInterlockFault = Map(hwz.GetProcessValueAnySeqInterlockFault(targetSystemInfoDto)),
                AnySeqCmzFault = Map(hwz.GetProcessValueAnySeqCmzFault(targetSystemInfoDto)),
            };
        }


        /// <summary>
        /// Sequence level, the innermost layer, with no further nesting. Each dictionary is routed
        /// by its key type to the matching Map overload. The standard waiting-for dictionary, whose
        /// target is keyed by VelreNiaWaitingForId, goes to the fixed-index overload that reads
        /// keys 0 through 10.
        /// </summary>
        private static ProcessValuesSequenceDefinition GenerateProcessValueDefinitions(
            CodeGenerationObjectsSequence seq, TargetSystemInfoDto targetSystemInfoDto)
        {
            return new ProcessValuesSequenceDefinition()
            {
                Parameters = new DictionarySerializer<Ids.VelreNiaParameterId, VariableDefinition>(
                    Map(seq.GetParameterProcessValues(targetSystemInfoDto))),
                Cmzs = new DictionarySerializer<Ids.VelreNiaCmzId, VariableDefinition>(
                    Map(seq.GetCmzProcessValues(targetSystemInfoDto))),
                MonitoringSteps = new DictionarySerializer<Ids.VelreNiaStepId, ProcessValuesMonitoringStepDefinition>(
                    Map(seq.GetMonitoringSteps(targetSystemInfoDto))),
                StandardWaitingFor = new DictionarySerializer<Ids.VelreNiaWaitingForId, VariableDefinition>(
                    Map(seq.GetStandardWaitingFor(targetSystemInfoDto))),
                ZoneInfo = new DictionarySerializer<Ids.VelreNiaZoneId, ProcessValueZoneInfoDefinition>(
                    Map(seq.GetZoneInfo(targetSystemInfoDto))),
                InterlockFault = Map(seq.GetProcessValueInterlockFault(targetSystemInfoDto)),
                NoCmzFault = Map(seq.GetProcessValueNoCmzFault(targetSystemInfoDto)),
                ManualReleased = Map(seq.GetProcessValueManualReleased(targetSystemInfoDto)),
                AutomaticReleased = Map(seq.GetProcessValueAutomaticReleased(targetSystemInfoDto)),
                AutomaticModeSelected = Map(seq.GetAutomaticModeSelected(targetSystemInfoDto)),
                TriggerAutomaticRelease = Map(seq.GetProcessValueHmiPbAutomaticRelease(targetSystemInfoDto)),
                TriggerStepIncrement = Map(seq.GetProcessValueHmiPbStepIncrement(targetSystemInfoDto)),
                TriggerStepDecrement = Map(seq.GetProcessValueHmiPbStepDecrement(targetSystemInfoDto)),
                TriggerStepNextValid = Map(seq.GetProcessValueHmiPbStepSearch(targetSystemInfoDto)),
                TriggerSingleStepOn = Map(seq.GetProcessValueHmiPbSingleStepOn(targetSystemInfoDto)),
                TriggerStepSingle = Map(seq.GetProcessValueHmiPbSingleStep(targetSystemInfoDto)),
                TriggerStepReset = Map(seq.GetProcessValueHmiPbReset(targetSystemInfoDto)),
                DemoTimeInMin = Map(seq.GetProcessValueHmiDemoTimeInMin(targetSystemInfoDto)),
                GhostModeInput = Map(seq.GetProcessValueHmiPbGhostModeRelease(targetSystemInfoDto)),
                StepCount = Map(seq.GetProcessValueStepCounter(targetSystemInfoDto)),
                GhostModeOutput = Map(seq.GetProcessValueGhostModeOutput(targetSystemInfoDto)),
                EocReached = Map(seq.GetProcessValueEocReached(targetSystemInfoDto)),
                StepTimeout = Map(seq.GetProcessValueStepTimeout(targetSystemInfoDto)),
                TeachMode = Map(seq.GetProcessValueTeachMode(targetSystemInfoDto)),
                OutputZones = new DictionarySerializer<Ids.VelreNiaZoneId, VariableDefinition>(
                    Map(seq.GetOutputZoneProcessValues(targetSystemInfoDto))),
            };
        }

        /// <summary>
        /// Converts monitoring steps. For each step, its nine timing and timeout variables are
        /// mapped one by one into a ProcessValuesMonitoringStepDefinition. An empty input gives an
        /// empty result.
        /// </summary>
        private static Dictionary<Ids.VelreNiaStepId, ProcessValuesMonitoringStepDefinition> Map(
            Dictionary<StepId, CodeGenerationMonitoringStepDefinition> items)
        {
            var res = new Dictionary<Ids.VelreNiaStepId, ProcessValuesMonitoringStepDefinition>();

            foreach (var item in items)
            {
                var key = item.Key;
                var value = item.Value;

                var definition = new ProcessValuesMonitoringStepDefinition()
                {
                    ActualTime = Map(value.ActualTime),
                    TimeMax = Map(value.TimeMax),
                    TimeAvg = Map(value.TimeAvg),
                    TimeMin = Map(value.TimeMin),
                    TimeLast = Map(value.TimeLast),
                    TimeoutCount = Map(value.TimeoutCount),
                    TimeoutAdd = Map(value.TimeoutAdd),
                    TimeoutSet = Map(value.TimeoutSet),
                    TimeoutDisabled = Map(value.TimeoutDisabled),
                };

                // Step ids keep their Guid. A repeated wrapper id makes Add throw
                // ArgumentException.
                res.Add(new Ids.VelreNiaStepId(key.Guid), definition);
            }

            return res;
        }

        /// <summary>
        /// Converts zone info. The lamp index fields feed WaitingActive and WaitingForPair, and
        /// their Mon variants feed the monitoring counterparts. The input state, output state and
        /// manual button variable are also mapped.
        /// </summary>
        private static Dictionary<Ids.VelreNiaZoneId, ProcessValueZoneInfoDefinition> Map(
            Dictionary<ZoneId, CodeGenInfoZoneVariables> items)
        {
            var res = new Dictionary<Ids.VelreNiaZoneId, ProcessValueZoneInfoDefinition>();

            foreach (var item in items)
            {
                var key = item.Key;
                var value = item.Value;

                var definition = new ProcessValueZoneInfoDefinition()
                {
                    WaitingActive = Map(value.lampIdx),
                    WaitingForPair = Map(value.lampPairIdx),

                    WaitingActiveMonitoring = Map(value.lampIdxMon),
                    WaitingForPairMonitoring = Map(value.lampPairIdxMon),

                    ZoneInputActiveState = Map(value.inputActive),
                    ZoneOutputActiveState = Map(value.outputActive),
                    ZoneManualButtonVariable = Map(value.manualButton),
                };

                // Zone ids keep their Guid, the same re-keying used in every dictionary overload
                // here.
                res.Add(new Ids.VelreNiaZoneId(key.Guid), definition);
            }

            return res;
        }

        /// <summary>
        /// Reads by position rather than iterating: keys 0 to 10 are looked up directly, and each
        /// is paired with a fixed well-known waiting-for id. A missing key throws
        /// KeyNotFoundException, and keys above 10 are never read. A successful call always returns
        /// exactly 11 entries.
        /// </summary>
        private static Dictionary<Ids.VelreNiaWaitingForId, VariableDefinition> Map(
            Dictionary<int, CodeGenerationVariable> items)
        {
            var res = new Dictionary<Ids.VelreNiaWaitingForId, VariableDefinition>();

            // The pairing of index and id is fixed by these lines alone. For example, items[4]
            // becomes the EOCReached entry and items[10] becomes SaftyFunctionsStillSelected.
            // Changing an index here changes which PLC variable the HMI shows for that id.
            res.Add(WellknownIds.WellKnownWaitingForIds.InternalReservedBit0, Map(items[0]));
            res.Add(WellknownIds.WellKnownWaitingForIds.ManualOperationComplete, Map(items[1]));
            res.Add(WellknownIds.WellKnownWaitingForIds.PressAutomaticRelease, Map(items[2]));
            res.Add(WellknownIds.WellKnownWaitingForIds.WaitingSingleStep, Map(items[3]));
            res.Add(WellknownIds.WellKnownWaitingForIds.EOCReached, Map(items[4]));
            res.Add(WellknownIds.WellKnownWaitingForIds.WaitingForAutomatic, Map(items[5]));
            res.Add(WellknownIds.WellKnownWaitingForIds.ManualFreeStillSelected, Map(items[6]));
            res.Add(WellknownIds.WellKnownWaitingForIds.InternalReservedBit07, Map(items[7]));
            res.Add(WellknownIds.WellKnownWaitingForIds.InternalReservedBit08, Map(items[8]));
            res.Add(WellknownIds.WellKnownWaitingForIds.InternalReservedBit09, Map(items[9]));
            res.Add(WellknownIds.WellKnownWaitingForIds.SaftyFunctionsStillSelected, Map(items[10]));

            return res;
        }

        /// <summary>
        /// Parameter dictionary overload. Each key is rewrapped by Guid and each value is mapped to
        /// a VariableDefinition. Order follows the source dictionary's enumeration.
        /// </summary>
        private static Dictionary<Ids.VelreNiaParameterId, VariableDefinition> Map(
            Dictionary<ParameterId, CodeGenerationVariable> items)
        {
            var res = new Dictionary<Ids.VelreNiaParameterId, VariableDefinition>();

            foreach (var item in items)
            {
                res.Add(new Ids.VelreNiaParameterId(item.Key.Guid), Map(item.Value));
            }

            return res;
        }

        /// <summary>
        /// CMZ dictionary overload, with the same pattern as the parameter overload. It is used for
        /// plant, zone and sequence CMZ values alike.
        /// </summary>
        private static Dictionary<Ids.VelreNiaCmzId, VariableDefinition> Map(
            Dictionary<CmzId, CodeGenerationVariable> items)
        {
            var res = new Dictionary<Ids.VelreNiaCmzId, VariableDefinition>();

            foreach (var item in items)
            {
                res.Add(new Ids.VelreNiaCmzId(item.Key.Guid), Map(item.Value));
            }

            return res;
        }

        /// <summary>
        /// ZoneId-keyed variable overload, used for a sequence's output zones. It is distinct from
        /// the zone info overload because the value type here is a single CodeGenerationVariable.
        /// </summary>
        private static Dictionary<Ids.VelreNiaZoneId, VariableDefinition> Map(
            Dictionary<ZoneId, CodeGenerationVariable> items)
        {
            var res = new Dictionary<Ids.VelreNiaZoneId, VariableDefinition>();

            foreach (var item in items)
            {
                res.Add(new Ids.VelreNiaZoneId(item.Key.Guid), Map(item.Value));
            }

            return res;
        }

        /// <summary>
        /// The only single-variable converter, where every other Map overload ends. The type and
        /// full PLC name are copied via VariableDefinition.Create, and then VariableId is
        /// overwritten.
        /// </summary>
        internal static VariableDefinition Map(CodeGenerationVariable value)
        {
            var res = VariableDefinition.Create(value.VariableType, value.VariableFullPlcName);
            // Guid.NewGuid gives a new id on every call. Mapping the same CodeGenerationVariable
            // twice, or running generation again, therefore produces different VariableIds for the
            // same PLC variable.
            res.VariableId = Guid.NewGuid();
            return res;
        }
    }
}
