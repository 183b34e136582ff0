/*
 * Turns a HistoryConfigPlant into in-memory lookups once, in the constructor, and answers id and
 * step-number queries from them afterwards. FillValues walks each hardware zone and each of its
 * sequences, keying hardware zones by their own id and keying sequences, zones and steps by
 * sequence id. The lookups behave differently when an id is missing: hardware zones and step names
 * fall back to the name "Unknown", while sequences throw.
 */
namespace Bridelor.DataRecord.Data.Common
{
    internal class PlantLookupValues
    {
        private const string NameUnknownItem = "Unknown";
        private Dictionary<Guid, HardwareZoneInfo> _hwzInfos;
        private Dictionary<Guid, SequenceInfo> _sequenceInfos;
        private Dictionary<Guid, List<ZoneInfo>> _zoneInfos;
        private Dictionary<Guid, List<StepInfo>> _stepInfos;
        /// <summary>
        /// Two-level map from sequence id to step number to step, and GetStepNameByNumber needs
        /// both keys to be present.
        /// </summary>
        private Dictionary<Guid, Dictionary<int, StepInfo>> _stepInfosByNumber;

        public PlantLookupValues(HistoryConfigPlant plantConfig)
        {
            _hwzInfos = new Dictionary<Guid, HardwareZoneInfo>();
            _sequenceInfos = new Dictionary<Guid, SequenceInfo>();
            _zoneInfos = new Dictionary<Guid, List<ZoneInfo>>();
            _zoneInfos = new Dictionary<Guid, List<ZoneInfo>>();
            _stepInfos = new Dictionary<Guid, List<StepInfo>>();
            _stepInfosByNumber = new Dictionary<Guid, Dictionary<int, StepInfo>>();

            // Every lookup reads what FillValues stores, and FillValues assigns fresh dictionaries
            // before it fills them, so only entries from plantConfig remain; a null plantConfig
            // throws NullReferenceException.
            FillValues(plantConfig);
        }

        private void FillValues(HistoryConfigPlant plantConfig)
        {
            _hwzInfos = new Dictionary<Guid, HardwareZoneInfo>();
            _sequenceInfos = new Dictionary<Guid, SequenceInfo>();
            _zoneInfos = new Dictionary<Guid, List<ZoneInfo>>();
            _stepInfos = new Dictionary<Guid, List<StepInfo>>();
            _stepInfosByNumber = new Dictionary<Guid, Dictionary<int, StepInfo>>();

            foreach (var hardwareZone in plantConfig.HardwareZones)
            {
                if (!_hwzInfos.ContainsKey(hardwareZone.Id))
                {
                    _hwzInfos.Add(hardwareZone.Id, new HardwareZoneInfo());
                }

                // The indexer assignment replaces the entry, so when two hardware zones share an
                // Id the later one wins: if id X is named "A" and then "B", GetHardwareZoneInfo(X)
                // returns "B", and the sequences of both zones are still read.
                _hwzInfos[hardwareZone.Id] = new HardwareZoneInfo { Id = hardwareZone.Id, Name = hardwareZone.Name };

                foreach (var sequence in hardwareZone.Sequences)
                {
                    if (!_sequenceInfos.ContainsKey(sequence.Id))
                    {
                        _sequenceInfos.Add(sequence.Id, new SequenceInfo());
                    }

                    // A sequence entry keeps no link to its hardware zone, and a sequence id that
                    // is repeated anywhere keeps the name from its last occurrence.
                    _sequenceInfos[sequence.Id] = new SequenceInfo { Id = sequence.Id, Name = sequence.Name };


                    if (!_zoneInfos.ContainsKey(sequence.Id))
                    {
                        _zoneInfos.Add(sequence.Id, new List<ZoneInfo>());
                    }

                    _zoneInfos[sequence.Id] = GetZoneInfos(sequence.Zones);



                    if (!_stepInfos.ContainsKey(sequence.Id))
                    {
                        _stepInfos.Add(sequence.Id, new List<StepInfo>());
                    }

                    if (!_stepInfosByNumber.ContainsKey(sequence.Id))
                    {
                        _stepInfosByNumber.Add(sequence.Id, new Dictionary<int, StepInfo>());
                    }

                    _stepInfos[sequence.Id] = GetStepInfos(sequence.Steps);
                    _stepInfosByNumber[sequence.Id] = GetStepInfosPerNumber(sequence.Steps);
                }
            }

        }

        /// <summary>
        /// Repeated step numbers keep the last step, so steps (5, "Open") and then (5, "Close") map
        /// 5 to "Close"; an empty list gives an empty map, and every lookup against it returns
        /// "Unknown".
        /// </summary>
        private Dictionary<int, StepInfo> GetStepInfosPerNumber(List<HistoryConfigStep> items)
        {
            Dictionary<int, StepInfo> list = new Dictionary<int, StepInfo>();
            foreach (var item in items)
            {
                var stepInfo = new StepInfo() { Id = item.Id, Name = item.Name, Number = item.Number };
                if (!list.ContainsKey(item.Number))
                {
                    list.Add(item.Number, stepInfo);
                }
                else
                {
                    list[item.Number] = stepInfo;
                }
            }

            return list;
        }

        private List<StepInfo> GetStepInfos(List<HistoryConfigStep> steps)
        {
            return new List<StepInfo>();
        }

        private List<ZoneInfo> GetZoneInfos(List<HistoryConfigZone> zones)
        {
            return new List<ZoneInfo>();
        }

        /// <summary>
        /// Never returns null: when the id is missing, the result is a new, unstored
        /// HardwareZoneInfo that carries the requested id and the name "Unknown".
        /// </summary>
        internal HardwareZoneInfo GetHardwareZoneInfo(Guid id)
        {
            if (_hwzInfos.ContainsKey(id))
            {
                return _hwzInfos[id];
            }

            return new HardwareZoneInfo { Id = id, Name = NameUnknownItem };
        }

        /// <summary>
        /// Checks the sequence first and the step number second, and returns "Unknown" if either is
        /// missing; for example, asking a known sequence for a step 99 that it lacks gives
        /// "Unknown".
        /// </summary>
        internal string GetStepNameByNumber(Guid sequenceId, int stepNo)
        {
            if (!_stepInfosByNumber.ContainsKey(sequenceId))
            {
                return NameUnknownItem;
            }
            
            if (!_stepInfosByNumber[sequenceId].ContainsKey(stepNo))
            {
                return NameUnknownItem;
            }

            return _stepInfosByNumber[sequenceId][stepNo].Name;
        }

        /// <summary>
        /// Has no fallback: an id that is not in the config throws ArgumentException. The result is
        /// the stored instance, so setting its properties changes what later calls return.
        /// </summary>
        internal SequenceInfo GetSequenceInfo(Guid id)
        {
            if (_sequenceInfos.ContainsKey(id))
            {
                return _sequenceInfos[id];
            }

            throw new ArgumentException($"Sequence with id '{id}' does not exist");
        }
    }
}
