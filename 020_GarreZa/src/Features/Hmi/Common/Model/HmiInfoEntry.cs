using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of an HMI (HmiInfoDto) that the HMI editors work on; HmiEntryMapper converts
/// both ways.
/// </summary>
public class HmiInfoEntry
{
    public HmiInfoId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public List<HmiPageCollectionEntry> PageCollections { get; set; } = new();
    public List<HmiPluginPageEntry> PluginPages { get; set; } = new();
    public List<HmiUserEntry> Users { get; set; } = new();
    public HmiSettingsEntry Settings { get; set; }
}
