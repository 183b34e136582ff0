using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of a custom page (HmiPageDto) that the page designer works on.
/// </summary>
public class HmiPageEntry
{
    public HmiPageId Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public HmiContentEntry Content { get; set; }
    public LayoutType EditorType { get; set; }
}
