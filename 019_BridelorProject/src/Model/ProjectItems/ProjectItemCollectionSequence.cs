/*
 * Holds one sequence's project data as a mutable record: a header, optional DTO collections that
 * stay null until assigned, and flags and sizes with defaults. As a record, equality compares
 * every property, and List properties compare by reference, so two instances holding separate but
 * equal Notes lists are unequal.
 */
using Calsavex.Streams;

using Bridelor.Project.Model.Dto;

using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Bridelor.Project.Model.ProjectItems;

public record ProjectItemCollectionSequence()
{
    #pragma warning disable CS1591 // Fehlendes XML-Kommentar für öffentlich sichtbaren Typ oder Element
    /// <summary>
    /// Built from the text "Default", so a fresh instance already has a non-null header before any
    /// other value is assigned.
    /// </summary>
    public SequenceInfoDto SequenceInfo { get; set; } = new ("Default");

    public List<NotesDto>? Notes { get; set; }

    public CmzCollectionDto? CmzCollection { get; set; }

    public ParameterCollectionDto? ParameterCollection { get; set; }

    public ParameterListCollectionDto? ParameterListCollection { get; set; }

    public ZoneOperandCollectionDto? ZoneOperandCollection { get; set; }

    public StepCollectionDto? StepCollection { get; set; }

    public LogicDiagramDto? LogicDiagram { get; set; }

    public FunctionInstanceCollectionDto? FunctionInstanceCollection { get; set; }

    public FunctionCompositionInstanceCollectionDto? FunctionCompositionInstanceCollection { get; set; }

    public ZoneInterlockCollectionDto? InterlockCollection { get; set; }

    public ZoneCollectionDto? ZoneCollection { get; set; }

    public GroupInfoCollectionDto? GroupCollection { get; set; }

    public bool InterlockStored { get; set; }

    public bool StepTimeMonitoringPersistent { set; get; }

    public bool IsExcluded { get; set; }

    /// <summary>
    /// Defaults to 16; nothing here checks the range, so zero or negative values are kept as given.
    /// </summary>
    public int MonitoringBufferLength { get; set; } = 16;

    [OptInMember]
    public bool SaveInterlockMessages { get; set; }

    [OptInMember]
    public int StepTimeMonitoringDigits { get; set; }
    #pragma warning restore CS1591 // Fehlendes XML-Kommentar für öffentlich sichtbaren Typ oder Element
}
