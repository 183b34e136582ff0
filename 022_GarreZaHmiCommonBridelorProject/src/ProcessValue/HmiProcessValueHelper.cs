/*
 * Turns a plant's process value definitions into a matching tree of process value infos. The entry
 * point taking a plant walks down from the plant to hardware zones, then sequences, then
 * monitoring steps and zone infos. Each level is handled by a GenerateProcessValues overload
 * chosen by the definition type, and every single variable is converted by
 * InternalProcessValueInfoHelper.CreateValueInfo. Keyed collections of variables go through the
 * GetProcessValues overloads, which keep the keys and convert only the values. The same
 * HmiSettings instance is passed down unchanged to every call, so one settings object shapes the
 * whole tree. Nothing is kept between calls; each call builds fresh dictionaries and objects.
 */
using Calsavex.Connectivity.Common;

using GarreZa.Hmi.Common.BridelorProject.Ids;
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

internal static class HmiProcessValueHelper
{
  /// <summary>
  /// Builds the result for a whole plant. Hardware zone keys are reused as they are, and each
  /// zone's value goes through the hardware zone overload. For example, a plant with two hardware
  /// zones holding three sequences each yields two ProcessValuesHardwareZone entries and six
  /// ProcessValuesSequence objects in all. The plant-level Parameters and Tcmzs collections and the
  /// five single values are converted directly here.
  /// </summary>
  internal static ProcessValuesPlant GenerateProcessValues(ProcessValuesPlantDefinition plant, HmiSettings targetSystemInfoDto)
  {
    var newHardWareZones = new Dictionary<VelreNiaHardwareZoneId, ProcessValuesHardwareZone>();
    // Add throws ArgumentException on a repeated key, which aborts the whole plant build rather
    // than overwriting an earlier zone.
    foreach (var (key, value) in plant.HardwareZones.ToDictionary())
    {
      newHardWareZones.Add(key, GenerateProcessValues(value, targetSystemInfoDto));
    }

    // The object initializer replaces the empty dictionaries the ProcessValuesPlant constructor
    // creates, because the constructor runs before the init setters.
    return new ProcessValuesPlant
    {
      Parameters = GetProcessValues(plant.Parameters.ToDictionary(), targetSystemInfoDto),
      Tcmzs = GetProcessValues(plant.Tcmzs.ToDictionary(), targetSystemInfoDto),
      HardwareZones = newHardWareZones,
      GlobalReset = InternalProcessValueInfoHelper.CreateValueInfo(plant.GlobalReset, targetSystemInfoDto),
      GlobalSequenceStepReset = InternalProcessValueInfoHelper.CreateValueInfo(plant.GlobalSequenceStepReset, targetSystemInfoDto),
      GlobalAutomaticRelease  = InternalProcessValueInfoHelper.CreateValueInfo(plant.GlobalAutomaticRelease, targetSystemInfoDto),
      LampTest                = InternalProcessValueInfoHelper.CreateValueInfo(plant.LampTest, targetSystemInfoDto),
      LicenseValid            = InternalProcessValueInfoHelper.CreateValueInfo(plant.LicenseValid, targetSystemInfoDto)
    };
  }

  /// <summary>
  /// Converts one hardware zone definition. Its sequences are converted first into a new
  /// dictionary. The zone's Parameters and Tcmzs collections and its nineteen single values are
  /// then converted inside the initializer.
  /// </summary>
  private static ProcessValuesHardwareZone GenerateProcessValues(ProcessValuesHardwareZoneDefinition hwz,
                                                                 HmiSettings                        targetSystemInfoDto)
  {
    var newSequences = new Dictionary<VelreNiaSequenceId, ProcessValuesSequence>();
    foreach (var (key, value) in hwz.Sequences.ToDictionary())
    {
      // The output key is a new VelreNiaSequenceId built from the definition key's Guid instead of
      // the key itself. Two definition keys carrying the same Guid would therefore collide and
      // make Add throw.
      newSequences.Add(new VelreNiaSequenceId(key.Guid), GenerateProcessValues(value, targetSystemInfoDto));
    }

    return new ProcessValuesHardwareZone
    {
      Parameters                    = GetProcessValues(hwz.Parameters.ToDictionary(), targetSystemInfoDto),
      Tcmzs                         = GetProcessValues(hwz.Tcmzs.ToDictionary(), targetSystemInfoDto),
      Sequences                     = newSequences,
      AutomaticMode                 = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AutomaticMode, targetSystemInfoDto),
      ManualMode                    = InternalProcessValueInfoHelper.CreateValueInfo(hwz.ManualMode, targetSystemInfoDto),
      HardwareZoneAutomaticRelease  = InternalProcessValueInfoHelper.CreateValueInfo(hwz.HardwareZoneAutomaticRelease, targetSystemInfoDto),
      EocMode                       = InternalProcessValueInfoHelper.CreateValueInfo(hwz.EocMode, targetSystemInfoDto),
      EocModeIsOn                   = InternalProcessValueInfoHelper.CreateValueInfo(hwz.EocModeIsOn, targetSystemInfoDto),
      EocModeIsOff                  = InternalProcessValueInfoHelper.CreateValueInfo(hwz.EocModeIsOff, targetSystemInfoDto),
      AnySequencesReady             = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySequencesReady, targetSystemInfoDto),
      AllSequencesReady             = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AllSequencesReady, targetSystemInfoDto),
      AutomaticLamp                 = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AutomaticLamp, targetSystemInfoDto),
      SafetyGateLamp                = InternalProcessValueInfoHelper.CreateValueInfo(hwz.SafetyGateLamp, targetSystemInfoDto),
      EmergencyStopLamp             = InternalProcessValueInfoHelper.CreateValueInfo(hwz.EmergencyStopLamp, targetSystemInfoDto),
      EocReachedLamp                = InternalProcessValueInfoHelper.CreateValueInfo(hwz.EocReachedLamp, targetSystemInfoDto),
      AnySeqEocReached              = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqEocReached, targetSystemInfoDto),
      AnySeqGhostMode               = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqGhostMode, targetSystemInfoDto),
      AnySeqSingleStep              = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqSingleStep, targetSystemInfoDto),
      AnySeqTimeout                 = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqTimeout, targetSystemInfoDto),
      AllSequencesAutomaticRelease  = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AllSequencesAutomaticRelease, targetSystemInfoDto),
      AnySeqInterlockFault          = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqInterlockFault, targetSystemInfoDto),
      AnySeqCmzFault                = InternalProcessValueInfoHelper.CreateValueInfo(hwz.AnySeqCmzFault, targetSystemInfoDto)
    };
  }

  /// <summary>
  /// Converts one sequence. MonitoringSteps and ZoneInfo may be null in the definition; each then
  /// yields an empty dictionary rather than null. Parameters, Cmzs, StandardWaitingFor and
  /// OutputZones are dereferenced without a check, so they must be present.
  /// </summary>
  private static ProcessValuesSequence GenerateProcessValues(ProcessValuesSequenceDefinition seq,
                                                             HmiSettings                     targetSystemInfoDto)
  {
    var newMonitoringSteps = new Dictionary<VelreNiaStepId, ProcessValueMonitoringStep>();
    if (seq.MonitoringSteps is not null)
    {
      foreach (var (key, value) in seq.MonitoringSteps.ToDictionary())
      {
        // Step keys are rebuilt as VelreNiaStepId from the definition key's Guid, and each value
        // goes to the monitoring step overload.
        newMonitoringSteps.Add(new VelreNiaStepId(key.Guid), GenerateProcessValues(value, targetSystemInfoDto));
      }
    }

    var newZoneInfo = new Dictionary<VelreNiaZoneId, ProcessValuesZoneInfo>();
    if (seq.ZoneInfo is not null)
    {
      foreach (var (key, value) in seq.ZoneInfo.ToDictionary())
      {
        // Zone keys are rebuilt as VelreNiaZoneId in the same way, and each value goes to the zone
        // info overload.
        newZoneInfo.Add(new VelreNiaZoneId(key.Guid), GenerateProcessValues(value, targetSystemInfoDto));
      }
    }

    // The trigger values and DemoTimeInMin sit on the sequence itself. The eleven values from
    // InterlockFault to TeachMode are read from fields directly on the sequence definition but
    // placed in a nested ProcessValuesSequenceStatus built inline here.
    return new ProcessValuesSequence
    {
      Parameters            = GetProcessValues(seq.Parameters.ToDictionary(), targetSystemInfoDto),
      Cmzs                  = GetProcessValues(seq.Cmzs.ToDictionary(), targetSystemInfoDto),
      StandardWaitingFor    = GetProcessValues(seq.StandardWaitingFor.ToDictionary(), targetSystemInfoDto),
      MonitoringSteps       = newMonitoringSteps,
      ZoneInfos             = newZoneInfo,
      OutputZones           = GetProcessValues(seq.OutputZones.ToDictionary(), targetSystemInfoDto),
      TriggerAutomaticRelease = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerAutomaticRelease, targetSystemInfoDto),
      TriggerStepIncrement    = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerStepIncrement, targetSystemInfoDto),
      TriggerStepDecrement    = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerStepDecrement, targetSystemInfoDto),
      TriggerStepNextValid    = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerStepNextValid, targetSystemInfoDto),
      TriggerSingleStepOn     = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerSingleStepOn, targetSystemInfoDto),
      TriggerStepSingle       = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerStepSingle, targetSystemInfoDto),
      TriggerStepReset        = InternalProcessValueInfoHelper.CreateValueInfo(seq.TriggerStepReset, targetSystemInfoDto),
      DemoTimeInMin           = InternalProcessValueInfoHelper.CreateValueInfo(seq.DemoTimeInMin, targetSystemInfoDto),
      Status = new ProcessValuesSequenceStatus
      {
        InterlockFault        = InternalProcessValueInfoHelper.CreateValueInfo(seq.InterlockFault, targetSystemInfoDto),
        NoCmzFault            = InternalProcessValueInfoHelper.CreateValueInfo(seq.NoCmzFault, targetSystemInfoDto),
        ManualReleased        = InternalProcessValueInfoHelper.CreateValueInfo(seq.ManualReleased, targetSystemInfoDto),
        AutomaticReleased     = InternalProcessValueInfoHelper.CreateValueInfo(seq.AutomaticReleased, targetSystemInfoDto),
        AutomaticModeSelected = InternalProcessValueInfoHelper.CreateValueInfo(seq.AutomaticModeSelected, targetSystemInfoDto),
        GhostModeOutput       = InternalProcessValueInfoHelper.CreateValueInfo(seq.GhostModeOutput, targetSystemInfoDto),
        StepCount             = InternalProcessValueInfoHelper.CreateValueInfo(seq.StepCount, targetSystemInfoDto),
        EocReached            = InternalProcessValueInfoHelper.CreateValueInfo(seq.EocReached, targetSystemInfoDto),
        GhostModeInput        = InternalProcessValueInfoHelper.CreateValueInfo(seq.GhostModeInput, targetSystemInfoDto),
        StepTimeout           = InternalProcessValueInfoHelper.CreateValueInfo(seq.StepTimeout, targetSystemInfoDto),
        TeachMode             = InternalProcessValueInfoHelper.CreateValueInfo(seq.TeachMode, targetSystemInfoDto)
      }
    };
  }

  /// <summary>
  /// Converts the nine values of one monitoring step. It holds no collections, so it ends the
  /// descent on this branch.
  /// </summary>
  private static ProcessValueMonitoringStep GenerateProcessValues(ProcessValuesMonitoringStepDefinition step,
                                                                  HmiSettings                           targetSystemInfoDto)
  {
    return new ProcessValueMonitoringStep
    {
      ActualTime      = InternalProcessValueInfoHelper.CreateValueInfo(step.ActualTime, targetSystemInfoDto),
      TimeAvg         = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeAvg, targetSystemInfoDto),
      TimeLast        = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeLast, targetSystemInfoDto),
      TimeMax         = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeMax, targetSystemInfoDto),
      TimeMin         = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeMin, targetSystemInfoDto),
      TimeoutCount    = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeoutCount, targetSystemInfoDto),
      TimeoutSet      = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeoutSet, targetSystemInfoDto),
      TimeoutAdd      = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeoutAdd, targetSystemInfoDto),
      TimeoutDisabled = InternalProcessValueInfoHelper.CreateValueInfo(step.TimeoutDisabled, targetSystemInfoDto)
    };
  }

  /// <summary>
  /// Converts the seven values of one zone info. Like the monitoring step overload, it has no
  /// nested collections.
  /// </summary>
  private static ProcessValuesZoneInfo GenerateProcessValues(ProcessValueZoneInfoDefinition step,
                                                             HmiSettings               targetSystemInfoDto)
  {
    return new ProcessValuesZoneInfo()
    {
      WaitingActive  = InternalProcessValueInfoHelper.CreateValueInfo(step.WaitingActive,  targetSystemInfoDto),
      WaitingForPair = InternalProcessValueInfoHelper.CreateValueInfo(step.WaitingForPair, targetSystemInfoDto),
      WaitingActiveMonitoring  = InternalProcessValueInfoHelper.CreateValueInfo(step.WaitingActiveMonitoring,  targetSystemInfoDto),
      WaitingForPairMonitoring = InternalProcessValueInfoHelper.CreateValueInfo(step.WaitingForPairMonitoring, targetSystemInfoDto),
      ZoneInputActiveState = InternalProcessValueInfoHelper.CreateValueInfo(step.ZoneInputActiveState, targetSystemInfoDto),
      ZoneOutputActiveState = InternalProcessValueInfoHelper.CreateValueInfo(step.ZoneOutputActiveState, targetSystemInfoDto),
      ZoneManualButtonVariable = InternalProcessValueInfoHelper.CreateValueInfo(step.ZoneManualButtonVariable, targetSystemInfoDto)
    };
  }

  /// <summary>
  /// Converts a dictionary of variable definitions keyed by VelreNiaZoneId. It keeps every key and
  /// replaces each value with the info CreateValueInfo returns. An empty input gives an empty
  /// dictionary, and a null input throws when the foreach starts. The compiler picks among the four
  /// overloads by the key type of the dictionary passed in.
  /// </summary>
  private static Dictionary<VelreNiaZoneId, IProcessValueInfo>               GetProcessValues(Dictionary<VelreNiaZoneId, VariableDefinition>          collection, HmiSettings hmiSettings)
  {
    var processValues = new Dictionary<VelreNiaZoneId, IProcessValueInfo>();
    foreach (var (key, value) in collection)
    {
      var processValueInfo = InternalProcessValueInfoHelper.CreateValueInfo(value, hmiSettings);
      // Because the input is itself a Dictionary, its keys are unique, so Add cannot meet a
      // duplicate here.
      processValues.Add(key, processValueInfo);
    }
    return processValues;
  }
  /// <summary>
  /// Same conversion as the VelreNiaZoneId overload, for VelreNiaWaitingForId keys.
  /// </summary>
  private static Dictionary<VelreNiaWaitingForId, IProcessValueInfo>         GetProcessValues(Dictionary<VelreNiaWaitingForId, VariableDefinition>    collection, HmiSettings hmiSettings)
  {
    var processValues = new Dictionary<VelreNiaWaitingForId, IProcessValueInfo>();
    foreach (var (key, value) in collection)
    {
      var processValueInfo = InternalProcessValueInfoHelper.CreateValueInfo(value, hmiSettings);
      processValues.Add(key, processValueInfo);
    }
    return processValues;
  }
  /// <summary>
  /// Same conversion, for VelreNiaParameterId keys; the Parameters collections at every level need
  /// this key type to bind here.
  /// </summary>
  private static Dictionary<VelreNiaParameterId, IProcessValueInfo>          GetProcessValues(Dictionary<VelreNiaParameterId, VariableDefinition>     collection, HmiSettings hmiSettings)
  {
    var processValues = new Dictionary<VelreNiaParameterId, IProcessValueInfo>();
    foreach (var (key, value) in collection)
    {
      var processValueInfo = InternalProcessValueInfoHelper.CreateValueInfo(value, hmiSettings);
      processValues.Add(key, processValueInfo);
    }
    return processValues;
  }
  /// <summary>
  /// Same conversion, for VelreNiaCmzId keys; a collection with any other key type would fail to
  /// compile rather than fall back to another overload.
  /// </summary>
  private static Dictionary<VelreNiaCmzId, IProcessValueInfo>                GetProcessValues(Dictionary<VelreNiaCmzId, VariableDefinition>           collection, HmiSettings hmiSettings)
  {
    var processValues = new Dictionary<VelreNiaCmzId, IProcessValueInfo>();
    foreach (var (key, value) in collection)
    {
      var processValueInfo = InternalProcessValueInfoHelper.CreateValueInfo(value, hmiSettings);
      processValues.Add(key, processValueInfo);
    }
    return processValues;
  }
}
