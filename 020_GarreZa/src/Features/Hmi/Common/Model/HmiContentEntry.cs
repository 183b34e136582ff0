using System.Collections.Generic;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable content of a custom page (HmiContentDto): its size and its elements.
/// </summary>
public class HmiContentEntry
{
    public HmiEditorId Id { get; set; }
    public string Name { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public List<HmiElementEntry> Elements { get; set; } = new();
}
