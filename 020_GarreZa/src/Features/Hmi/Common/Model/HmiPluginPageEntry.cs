using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.Hmi.Common.Model;

/// <summary>
/// The editable form of a plugin page (HmiPluginPageDto): its Razor code.
/// </summary>
public class HmiPluginPageEntry
{
    public HmiPluginPageId Id { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
}
