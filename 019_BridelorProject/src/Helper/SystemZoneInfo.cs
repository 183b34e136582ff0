/*
 * Holds static system-zone rules: which step types need system zones and which name prefix belongs
 * to each SystemZoneType. SystemZoneResult pairs a modified zone collection with its operands.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using System.Collections.Generic;

namespace Bridelor.Project.Helper
{
    internal static class SystemZoneInfo
    {
        /// <summary>
        /// RepeaterSet and RepeaterReset share a prefix, so a prefix alone cannot tell those two
        /// types apart.
        /// </summary>
        private static Dictionary<SystemZoneType, string> _prefixesSystemZone = new Dictionary<SystemZoneType, string>()
        {
            { SystemZoneType.DecisionPath1, "D1_" },
            { SystemZoneType.DecisionPath1Inv, "D1Inv_" },
            { SystemZoneType.DecisionPath2, "D2_" },
            { SystemZoneType.DecisionPath2Inv, "D2Inv_" },
            { SystemZoneType.DecisionXOR, "DXor_" },
            { SystemZoneType.CrossSequenceSenderSetter, "CSSS_" },
            { SystemZoneType.CrossSequenceSenderGetter, "CSSG_" },
            { SystemZoneType.CrossSequenceReceiverSetter, "CSRS_" },
            { SystemZoneType.CrossSequenceReceiverGetter, "CSRG_" },
            { SystemZoneType.Timer, "Timer_" },
            { SystemZoneType.RepeaterSet, "Rep_" },
            { SystemZoneType.RepeaterReset, "Rep_" },
        };

        /// <summary>
        /// Returns true for exactly the six step types to which StepModificationHelper.GetZones
        /// assigns zones.
        /// </summary>
        internal static bool IsStepTypeRelevantForSystemZone(StepType type)
        {
            switch (type)
            {
                case StepType.Timer:
                case StepType.Decision:
                case StepType.CrossSequenceSenderGetter:
                case StepType.CrossSequenceSenderSetter:
                case StepType.CrossSequenceReceiverGetter:
                case StepType.CrossSequenceReceiverSetter:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Uses the dictionary indexer, so a SystemZoneType missing from the table throws
        /// KeyNotFoundException.
        /// </summary>
        internal static string GetZonePrefix(SystemZoneType type)
        {
            return _prefixesSystemZone[type];
        } 
    }

    /// <summary>
    /// Both properties can be set only from within this assembly and stay null until then.
    /// </summary>
    internal class SystemZoneResult
    {
        public ZoneCollectionDto ModifiedZones { get; internal set; }
        public ZoneOperandCollectionDto ModifiedZoneOperands { get; internal set; }
    }
}
