/*
 * Converts legacy creator zones into the new zone model during an upgrade. Map first builds the
 * type-specific info through MapSpecificInfo, which picks one of five mappers by the runtime type
 * of the zone, and then MapEntity wraps that info with the fields every zone shares. Each mapper
 * fills a ZoneSpecificInfoEntity through its Set method under a ZoneSpecificProperties key. Legacy
 * enums are turned into new ones by the Map overloads, and parameter references become ids through
 * ToParameterId. The class keeps no state between calls; an unsupported zone type throws
 * ArgumentException and an unexpected enum value throws ArgumentOutOfRangeException.
 */
using Bridelor.Core;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;
using Bridelor.Project.Model.Types;
using System;

namespace GarreZa.Project.Upgrade.UpgradeFromOld
{
    internal static class ZoneMappingHelper
    {
        /// <summary>
        /// MapSpecificInfo is evaluated first as the argument, so a zone of an unsupported type
        /// throws before any ZoneEntity is created.
        /// </summary>
        public static ZoneEntity Map(BridelorCreatorZoneBase zone)
        {
            return MapEntity(zone, MapSpecificInfo(zone));
        }

        /// <summary>
        /// The caller must pass info built from the same zone, because the ZoneId inside specific
        /// is not compared with from.ID.
        /// </summary>
        public static ZoneEntity MapEntity(BridelorCreatorZoneBase from, ZoneSpecificInfoEntity specific)
        {
            // The timestamp is the current local time in round-trip ("O") format. It is read
            // separately from the one in the specific info, so the two can differ by a few ticks.
            // Description always starts empty. SystemZoneType is a plain numeric cast that keeps
            // the integer value without checking that it is defined in the new enum.
            return new ZoneEntity
            {
                Id = new ZoneId(from.ID),
                LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
                Name = from.Name,
                Description = string.Empty,
                HmiDisplayText = from.HmiDisplayText,
                HmiButton = from.HmiButton,
                HmiButtonText = from.HmiButtonText,
                PairCheck = from.PairCheck,
                PairCheckGroup = from.PairCheckGroup,
                Lamp = from.Lamp,
                LampPair = from.LampPair,
                IsSystemZone = from.IsSystemZone,
                ZoneValueIndex = from.ZoneValueIndex,
                SystemZoneType = (SystemZoneType)from.SystemZoneType,
                Visible = from.Visible,
                SpecificInfo = specific
            };
        }

        /// <summary>
        /// The first matching type check wins, so if one of these types derives from another,
        /// reordering the checks changes which mapper runs. A zone matching none of the five throws
        /// ArgumentException with the zone name.
        /// </summary>
        public static ZoneSpecificInfoEntity MapSpecificInfo(BridelorCreatorZoneBase from)
        {
            if (from is BridelorCreatorZoneIn zoneIn)
            {
                return MapZoneIn(zoneIn);
            }
            if (from is BridelorCreatorZoneInOut zoneInOut)
            {
                return MapZoneInOut(zoneInOut);
            }
            if (from is BridelorCreatorZoneOut zoneOut)
            {
                return MapZoneOut(zoneOut);
            }
            if (from is BridelorCreatorZoneMemSet zoneMemSet)
            {
                return MapZoneMemSet(zoneMemSet);
            }
            if (from is BridelorCreatorZoneMemReset zoneMemReset)
            {
                return MapZoneMemReset(zoneMemReset);
            }
            throw new ArgumentException($"Zone mapping is not supported for {from.Name}");
        }

        /// <summary>
        /// A memory-reset zone carries both input and output settings plus a link to its memory-set
        /// partner. InputParameterList, OutputParameterList and ZoneMemSet are dereferenced
        /// directly here, so each must be set.
        /// </summary>
        private static ZoneSpecificInfoEntity MapZoneMemReset(BridelorCreatorZoneMemReset from)
        {
            var zoneInfo = new ZoneSpecificInfoEntity
            {
                ZoneId = new ZoneId(from.ID),
                LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
                ZoneType = ZoneType.MemoryReset
            };
            // Both modes are converted before any Set call, so an unexpected enum value throws
            // while the info is still empty.
            var inputMode = Map(@from.InputMode);
            var outputMode = Map(@from.OutputMode);

            zoneInfo.Set(from.GhostMode, ZoneSpecificProperties.GhostMode);
            zoneInfo.Set(from.GhostModeDelay, ZoneSpecificProperties.GhostModeDelay);
            zoneInfo.Set(from.VirtualInputDelay, ZoneSpecificProperties.VirtualInputDelay);
            zoneInfo.Set(from.VirtualInput, ZoneSpecificProperties.VirtualInput);
            zoneInfo.Set(from.VirtualInputInverted, ZoneSpecificProperties.VirtualInputInverted);
            zoneInfo.Set(inputMode, ZoneSpecificProperties.InputMode);
            zoneInfo.Set(Map(from.InputAnalogFunction), ZoneSpecificProperties.InputAnalogFunction);
            zoneInfo.Set(from.InputAnalogSetpoint, ZoneSpecificProperties.InputAnalogSetpoint);
            zoneInfo.Set(from.Expression, ZoneSpecificProperties.InputExpression);
            // ToParameterId accepts a missing parameter, while the list lines read .Id directly.
            zoneInfo.Set(ToParameterId(from.InputAnalogSetpointParameter), ZoneSpecificProperties.InputAnalogSetpointParameter);
            zoneInfo.Set(ToParameterId(from.InputParameter), ZoneSpecificProperties.InputParameter);
            // The new list id reuses the legacy list's Guid, so references to that list keep the
            // same identity after the upgrade.
            zoneInfo.Set(new ParameterListId(from.InputParameterList.Id), ZoneSpecificProperties.InputParameterList);
            zoneInfo.Set(from.DeclarationAsHardwareInput, ZoneSpecificProperties.DeclarationAsHardwareInput);
            zoneInfo.Set(from.InputDescription, ZoneSpecificProperties.InputDescription);
            zoneInfo.Set(from.VirtualOutput, ZoneSpecificProperties.VirtualOutput);
            zoneInfo.Set(from.OutputGroup, ZoneSpecificProperties.OutputGroup);
            zoneInfo.Set(outputMode, ZoneSpecificProperties.OutputMode);
            zoneInfo.Set(from.OutputAnalogValue, ZoneSpecificProperties.OutputAnalogValue);
            zoneInfo.Set(ToParameterId(from.OutputAnalogSetpointParameter), ZoneSpecificProperties.OutputAnalogSetpointParameter);
            zoneInfo.Set(from.DeclarationAsHardwareOutput, ZoneSpecificProperties.DeclarationAsHardwareOutput);
            zoneInfo.Set(from.OutputDescription, ZoneSpecificProperties.OutputDescription);
            zoneInfo.Set(new ParameterListId(from.OutputParameterList.Id), ZoneSpecificProperties.OutputParameterList);
            // ZoneMapped holds the partner's id, so a reset zone points to its set zone, and
            // MapZoneMemSet stores the reverse link.
            zoneInfo.Set(new ZoneId(from.ZoneMemSet.ID), ZoneSpecificProperties.ZoneMapped);

            return zoneInfo;
        }

        /// <summary>
        /// Matches MapZoneMemReset property for property. Only the zone type and the partner read
        /// for ZoneMapped differ, so a property added to one mapper needs the same line in the
        /// other.
        /// </summary>
        private static ZoneSpecificInfoEntity MapZoneMemSet(BridelorCreatorZoneMemSet from)
        {
            var zoneInfo = new ZoneSpecificInfoEntity
            {
                ZoneId = new ZoneId(from.ID),
                LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
                ZoneType = ZoneType.MemorySet
            };
            var inputMode = Map(@from.InputMode);
            var outputMode = Map(@from.OutputMode);

            zoneInfo.Set(from.GhostMode, ZoneSpecificProperties.GhostMode);
            zoneInfo.Set(from.GhostModeDelay, ZoneSpecificProperties.GhostModeDelay);
            zoneInfo.Set(from.VirtualInputDelay, ZoneSpecificProperties.VirtualInputDelay);
            zoneInfo.Set(from.VirtualInput, ZoneSpecificProperties.VirtualInput);
            zoneInfo.Set(from.VirtualInputInverted, ZoneSpecificProperties.VirtualInputInverted);
            zoneInfo.Set(inputMode, ZoneSpecificProperties.InputMode);
            zoneInfo.Set(Map(from.InputAnalogFunction), ZoneSpecificProperties.InputAnalogFunction);
            zoneInfo.Set(from.InputAnalogSetpoint, ZoneSpecificProperties.InputAnalogSetpoint);
            zoneInfo.Set(from.Expression, ZoneSpecificProperties.InputExpression);
            zoneInfo.Set(ToParameterId(from.InputAnalogSetpointParameter), ZoneSpecificProperties.InputAnalogSetpointParameter);
            zoneInfo.Set(ToParameterId(from.InputParameter), ZoneSpecificProperties.InputParameter);
            zoneInfo.Set(new ParameterListId(from.InputParameterList.Id), ZoneSpecificProperties.InputParameterList);
            zoneInfo.Set(from.DeclarationAsHardwareInput, ZoneSpecificProperties.DeclarationAsHardwareInput);
            zoneInfo.Set(from.InputDescription, ZoneSpecificProperties.InputDescription);
            zoneInfo.Set(from.VirtualOutput, ZoneSpecificProperties.VirtualOutput);
            zoneInfo.Set(from.OutputGroup, ZoneSpecificProperties.OutputGroup);
            zoneInfo.Set(outputMode, ZoneSpecificProperties.OutputMode);
            zoneInfo.Set(from.OutputAnalogValue, ZoneSpecificProperties.OutputAnalogValue);
            zoneInfo.Set(ToParameterId(from.OutputAnalogSetpointParameter), ZoneSpecificProperties.OutputAnalogSetpointParameter);
            zoneInfo.Set(from.DeclarationAsHardwareOutput, ZoneSpecificProperties.DeclarationAsHardwareOutput);
            zoneInfo.Set(from.OutputDescription, ZoneSpecificProperties.OutputDescription);
            zoneInfo.Set(new ParameterListId(from.OutputParameterList.Id), ZoneSpecificProperties.OutputParameterList);
            // The reverse link to the paired reset zone; ZoneMemReset must be set, since its ID is
            // read directly.
            zoneInfo.Set(new ZoneId(from.ZoneMemReset.ID), ZoneSpecificProperties.ZoneMapped);

            return zoneInfo;
        }

        /// <summary>
        /// An output zone receives only output properties and never gets ghost mode, virtual input,
        /// input settings or a ZoneMapped entry.
        /// </summary>
        private static ZoneSpecificInfoEntity MapZoneOut(BridelorCreatorZoneOut from)
        {
            var zoneInfo = new ZoneSpecificInfoEntity
            {
                ZoneId = new ZoneId(from.ID),
                LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
                ZoneType = ZoneType.Out
            };
            var outputMode = Map(@from.OutputMode);

            zoneInfo.Set(from.VirtualOutput, ZoneSpecificProperties.VirtualOutput);
            zoneInfo.Set(from.OutputGroup, ZoneSpecificProperties.OutputGroup);
            zoneInfo.Set(outputMode, ZoneSpecificProperties.OutputMode);
            zoneInfo.Set(from.OutputAnalogValue, ZoneSpecificProperties.OutputAnalogValue);
            zoneInfo.Set(ToParameterId(from.OutputAnalogSetpointParameter), ZoneSpecificProperties.OutputAnalogSetpointParameter);
            zoneInfo.Set(from.DeclarationAsHardwareOutput, ZoneSpecificProperties.DeclarationAsHardwareOutput);
            zoneInfo.Set(from.OutputDescription, ZoneSpecificProperties.OutputDescription);
            // A missing output list leaves OutputParameterList unset, so the property is absent
            // from this zone's info rather than holding an id.
            if (from.OutputParameterList != null)
            {
                zoneInfo.Set(new ParameterListId(from.OutputParameterList.Id), ZoneSpecificProperties.OutputParameterList);
            }

            return zoneInfo;
        }

        /// <summary>
        /// An in/out zone receives the full set of input and output properties. Unlike the other
        /// mappers, this one builds the object step by step, and a missing parameter list is
        /// replaced by a freshly generated id, so both list properties are always present. Each
        /// call generates new ids: two upgrades of the same zone without an input list produce two
        /// unrelated InputParameterList values.
        /// </summary>
        private static ZoneSpecificInfoEntity MapZoneInOut(BridelorCreatorZoneInOut from)
        {
            var zoneInfo = new ZoneSpecificInfoEntity();
            // The random id is only a fallback and is overwritten when the legacy list exists.
            var inputParameterListId = new ParameterListId(Guid.NewGuid());
            if (from.InputParameterList != null)
            {
                inputParameterListId = new ParameterListId(from.InputParameterList.Id);
            }
            var outputParameterListId = new ParameterListId(Guid.NewGuid());
            if (from.OutputParameterList != null)
            {
                outputParameterListId = new ParameterListId(from.OutputParameterList.Id);
            }

            zoneInfo.ZoneId = new ZoneId(from.ID);
            zoneInfo.LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O");
            zoneInfo.ZoneType = ZoneType.InOut;

            var inputMode = Map(@from.InputMode);
            var outputMode = Map(@from.OutputMode);

            zoneInfo.Set(from.GhostMode, ZoneSpecificProperties.GhostMode);
            zoneInfo.Set(from.GhostModeDelay, ZoneSpecificProperties.GhostModeDelay);
            zoneInfo.Set(from.VirtualInputDelay, ZoneSpecificProperties.VirtualInputDelay);
            zoneInfo.Set(from.VirtualInput, ZoneSpecificProperties.VirtualInput);
            zoneInfo.Set(from.VirtualInputInverted, ZoneSpecificProperties.VirtualInputInverted);
            zoneInfo.Set(inputMode, ZoneSpecificProperties.InputMode);
            zoneInfo.Set(Map(from.InputAnalogFunction), ZoneSpecificProperties.InputAnalogFunction);
            zoneInfo.Set(from.InputAnalogSetpoint, ZoneSpecificProperties.InputAnalogSetpoint);
            zoneInfo.Set(from.Expression, ZoneSpecificProperties.InputExpression);
            zoneInfo.Set(ToParameterId(from.InputAnalogSetpointParameter), ZoneSpecificProperties.InputAnalogSetpointParameter);
            zoneInfo.Set(ToParameterId(from.InputParameter), ZoneSpecificProperties.InputParameter);
            // The ids computed at the top are stored here and at OutputParameterList, so a null
            // legacy list cannot be dereferenced at this point.
            zoneInfo.Set(inputParameterListId, ZoneSpecificProperties.InputParameterList);
            zoneInfo.Set(from.DeclarationAsHardwareInput, ZoneSpecificProperties.DeclarationAsHardwareInput);
            zoneInfo.Set(from.InputDescription, ZoneSpecificProperties.InputDescription);
            zoneInfo.Set(from.VirtualOutput, ZoneSpecificProperties.VirtualOutput);
            zoneInfo.Set(from.OutputGroup, ZoneSpecificProperties.OutputGroup);
            zoneInfo.Set(outputMode, ZoneSpecificProperties.OutputMode);
            zoneInfo.Set(from.OutputAnalogValue, ZoneSpecificProperties.OutputAnalogValue);
            zoneInfo.Set(ToParameterId(from.OutputAnalogSetpointParameter), ZoneSpecificProperties.OutputAnalogSetpointParameter);
            zoneInfo.Set(from.DeclarationAsHardwareOutput, ZoneSpecificProperties.DeclarationAsHardwareOutput);
            zoneInfo.Set(from.OutputDescription, ZoneSpecificProperties.OutputDescription);
            zoneInfo.Set(outputParameterListId, ZoneSpecificProperties.OutputParameterList);

            return zoneInfo;
        }

        /// <summary>
        /// An input zone receives only input properties, so the output side and ZoneMapped are
        /// never set.
        /// </summary>
        private static ZoneSpecificInfoEntity MapZoneIn(BridelorCreatorZoneIn from)
        {
            var zoneInfo = new ZoneSpecificInfoEntity
            {
                ZoneId = new ZoneId(from.ID),
                LastUpdateTimeStampAsString = DateTimeOffset.Now.ToString("O"),
                ZoneType = ZoneType.In
            };
            var inputMode = Map(@from.InputMode);

            zoneInfo.Set(from.GhostMode, ZoneSpecificProperties.GhostMode);
            zoneInfo.Set(from.GhostModeDelay, ZoneSpecificProperties.GhostModeDelay);
            zoneInfo.Set(from.VirtualInputDelay, ZoneSpecificProperties.VirtualInputDelay);
            zoneInfo.Set(from.VirtualInput, ZoneSpecificProperties.VirtualInput);
            zoneInfo.Set(from.VirtualInputInverted, ZoneSpecificProperties.VirtualInputInverted);
            zoneInfo.Set(inputMode, ZoneSpecificProperties.InputMode);
            zoneInfo.Set(Map(from.InputAnalogFunction), ZoneSpecificProperties.InputAnalogFunction);
            zoneInfo.Set(from.InputAnalogSetpoint, ZoneSpecificProperties.InputAnalogSetpoint);
            zoneInfo.Set(from.Expression, ZoneSpecificProperties.InputExpression);
            zoneInfo.Set(ToParameterId(from.InputAnalogSetpointParameter), ZoneSpecificProperties.InputAnalogSetpointParameter);
            zoneInfo.Set(ToParameterId(from.InputParameter), ZoneSpecificProperties.InputParameter);
            // As in MapZoneOut, a missing list leaves the property unset instead of generating an
            // id.
            if (from.InputParameterList != null)
            {
                zoneInfo.Set(new ParameterListId(from.InputParameterList.Id), ZoneSpecificProperties.InputParameterList);
            }
            zoneInfo.Set(from.DeclarationAsHardwareInput, ZoneSpecificProperties.DeclarationAsHardwareInput);
            zoneInfo.Set(from.InputDescription, ZoneSpecificProperties.InputDescription);

            return zoneInfo;
        }

        /// <summary>
        /// The legacy constant, PLC and expression inputs are digital signals in the new model;
        /// Unchanged has no signal.
        /// </summary>
        private static ZoneSignalMode Map(BridelorCreatorZoneSignalModeIn inputMode)
        {
            // True, False and PlcInput all become Digital, so the mode no longer records which
            // constant or source was used. For Expression, the expression text is stored
            // separately under InputExpression by the mappers.
            switch (inputMode)
            {
                case BridelorCreatorZoneSignalModeIn.Unchanged: return ZoneSignalMode.None;
                case BridelorCreatorZoneSignalModeIn.True:
                case BridelorCreatorZoneSignalModeIn.False:
                case BridelorCreatorZoneSignalModeIn.PlcInput:
                case BridelorCreatorZoneSignalModeIn.Expression:
                case BridelorCreatorZoneSignalModeIn.Boolean:
                case BridelorCreatorZoneSignalModeIn.Digital: return ZoneSignalMode.Digital;
                case BridelorCreatorZoneSignalModeIn.AnalogValue: return ZoneSignalMode.AnalogValue;
                case BridelorCreatorZoneSignalModeIn.AnalogParameter: return ZoneSignalMode.AnalogParameter;
                // Only input zones can get the Parameter mode, because the output overload has no
                // case that returns it.
                case BridelorCreatorZoneSignalModeIn.ParameterInput: return ZoneSignalMode.Parameter;
                case BridelorCreatorZoneSignalModeIn.ParameterList: return ZoneSignalMode.ParameterList;
                default:
                    // The exception is not caught in this class, so one unlisted value stops the
                    // mapping of the whole zone.
                    throw new ArgumentOutOfRangeException(nameof(inputMode), $"Not expected value: {inputMode}");
            }
        }

        /// <summary>
        /// The legacy output enum names "do nothing" as Nothing, which maps to None; its constant and
        /// oscillating outputs are digital signals in the new model. Any value not listed throws.
        /// </summary>
        private static ZoneSignalMode Map(BridelorCreatorZoneSignalMode signalMode)
        {
            // Oszillate also becomes Digital, so the mode alone does not show that the output
            // oscillated.
            switch (signalMode)
            {
                case BridelorCreatorZoneSignalMode.Nothing: return ZoneSignalMode.None;
                case BridelorCreatorZoneSignalMode.True:
                case BridelorCreatorZoneSignalMode.False:
                case BridelorCreatorZoneSignalMode.Oszillate:
                case BridelorCreatorZoneSignalMode.Boolean:
                case BridelorCreatorZoneSignalMode.Digital: return ZoneSignalMode.Digital;
                case BridelorCreatorZoneSignalMode.AnalogValue: return ZoneSignalMode.AnalogValue;
                case BridelorCreatorZoneSignalMode.AnalogParameter: return ZoneSignalMode.AnalogParameter;
                case BridelorCreatorZoneSignalMode.ParameterList: return ZoneSignalMode.ParameterList;
                default:
                    // As with inputs, the exception propagates through the calling mapper and
                    // through Map.
                    throw new ArgumentOutOfRangeException(nameof(signalMode), $"Not expected value: {signalMode}");
            }
        }

        /// <summary>
        /// The new zone refers to a parameter by its id; a zone without one gets the empty id.
        /// </summary>
        private static ParameterId ToParameterId(BridelorCreatorParameter parameter) => new(parameter?.ID ?? Guid.Empty);

        /// <summary>
        /// This overload is internal rather than private so that other upgrade code can convert
        /// legacy analog functions the same way. Each legacy comparison maps to the new one of the
        /// same meaning.
        /// </summary>
        internal static AnalogFunction Map(BridelorCreatorZoneAnalogFunction analogFunc)
        {
            // EqualOrGreaterAsValue maps to GreaterEquals and EqualOrLessAsValue to LessEquals.
            // GreaterEqualSmallerValue is the one case that maps to Window.
            switch (analogFunc)
            {
                case BridelorCreatorZoneAnalogFunction.EqualToValue: return AnalogFunction.Equals;
                case BridelorCreatorZoneAnalogFunction.GreaterAsValue: return AnalogFunction.GreaterThan;
                case BridelorCreatorZoneAnalogFunction.EqualOrGreaterAsValue: return AnalogFunction.GreaterEquals;
                case BridelorCreatorZoneAnalogFunction.LessAsValue: return AnalogFunction.LessThan;
                case BridelorCreatorZoneAnalogFunction.EqualOrLessAsValue: return AnalogFunction.LessEquals;
                case BridelorCreatorZoneAnalogFunction.GreaterEqualSmallerValue: return AnalogFunction.Window;
                default:
                    // Every mapper that reads InputAnalogFunction calls this overload, so any
                    // other value throws and stops that zone's conversion.
                    throw new ArgumentOutOfRangeException(nameof(analogFunc), $"Not expected value: {analogFunc}");
            }
        }
    }
}
