using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of a page collection (HmiPageCollectionDto).
/// </summary>
public class HmiPageCollectionEntry
{
    public HmiPageCollectionId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public List<HmiPageEntry> Pages { get; set; } = new();
}
