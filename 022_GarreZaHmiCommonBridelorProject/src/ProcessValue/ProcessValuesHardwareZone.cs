/*
 * Holds the process value infos of one hardware zone: its keyed parameter and Tcmzs values, its
 * converted sequences, and nineteen single values. HmiProcessValueHelper builds each instance in
 * one object initializer from a hardware zone definition. The class has no constructor, so any
 * property that initializer skips stays null. The internal init setters let only this assembly
 * assign values, and only while the object is being created.
 */
using Calsavex.Connectivity.Common;

using GarreZa.Hmi.Common.BridelorProject.Ids;

namespace GarreZa.Hmi.Common.BridelorProject.ProcessValue;

public class ProcessValuesHardwareZone
{
  /// <summary>
  /// The setters are fixed after creation, but the Dictionary instances they hold remain mutable.
  /// Any code holding a reference can still add or remove entries.
  /// </summary>
  public Dictionary<VelreNiaParameterId, IProcessValueInfo>        Parameters                   { get; internal init; }
  public Dictionary<VelreNiaCmzId, IProcessValueInfo>              Tcmzs                        { get; internal init; }
  /// <summary>
  /// Keyed by ids rebuilt from the definition keys' Guids. Each value is a full sequence tree,
  /// including its monitoring steps and zone infos.
  /// </summary>
  public Dictionary<VelreNiaSequenceId, ProcessValuesSequence>     Sequences                    { get; internal init; }
  /// <summary>
  /// Each single value below is the one info CreateValueInfo returned for the matching field of the
  /// hardware zone definition.
  /// </summary>
  public IProcessValueInfo                                         AutomaticMode                { get; internal init; }
  public IProcessValueInfo                                         ManualMode                   { get; internal init; }
  public IProcessValueInfo                                         HardwareZoneAutomaticRelease { get; internal init; }
  public IProcessValueInfo                                         EocMode                      { get; internal init; }
  public IProcessValueInfo                                         EocModeIsOn                  { get; internal init; }
  public IProcessValueInfo                                         EocModeIsOff                 { get; internal init; }
  public IProcessValueInfo                                         AnySequencesReady            { get; internal init; }
  public IProcessValueInfo                                         AllSequencesReady            { get; internal init; }
  public IProcessValueInfo                                         AutomaticLamp                { get; internal init; }
  public IProcessValueInfo                                         SafetyGateLamp               { get; internal init; }
  public IProcessValueInfo                                         EmergencyStopLamp            { get; internal init; }
  public IProcessValueInfo                                         EocReachedLamp               { get; internal init; }
  public IProcessValueInfo                                         AnySeqGhostMode              { get; internal init; }
  public IProcessValueInfo                                         AnySeqSingleStep             { get; internal init; }
  public IProcessValueInfo                                         AnySeqTimeout                { get; internal init; }
  public IProcessValueInfo                                         AnySeqEocReached             { get; internal init; }
  public IProcessValueInfo                                         AllSequencesAutomaticRelease { get; internal init; }
  public IProcessValueInfo                                         AnySeqInterlockFault         { get; internal init; }
  public IProcessValueInfo                                         AnySeqCmzFault               { get; internal init; }
}
