/*
 * Holds one project item collection's hardware zone together with its notes, CmzCollection
 * entries, parameter collections and sequences, each replaceable through a public setter.
 */
namespace Bridelor.Project.Model.ProjectItems;

using System.Collections.Generic;
using Bridelor.Project.Model.Dto;

public record ProjectItemCollectionHwInfo
{
    /// <summary>
    /// Starts each list empty and builds the zone from "Default", so a new instance can take Add
    /// calls before any setter runs.
    /// </summary>
    public ProjectItemCollectionHwInfo()
    {
        HardwareZoneInfo = new HardwareZoneInfoDto("Default");
        Notes = [];
        CmzCollection = [];
        ParameterCollection = [];
        Sequences = [];
    }

    public HardwareZoneInfoDto HardwareZoneInfo { get; set; }

    public List<NotesDto> Notes { get; set; }

    public List<CmzCollectionDto> CmzCollection { get; set; }

    public List<ParameterCollectionDto> ParameterCollection { get; set; }

    public List<ProjectItemCollectionSequence> Sequences { get; set; }
}
