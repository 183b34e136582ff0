using GarreZa.Hmi.Common.Authentication;
using GarreZa.Hmi.Common.BridelorProject;
using GarreZa.Hmi.Server.VelreNia.Plant.Model;

namespace GarreZa.Hmi.Server.VelreNia.Shared.Model;

/// <summary>
/// The project the studio exports into ProjectData/selmoproject.json: its plants, the HMI settings,
/// the languages and the users.
/// </summary>
public class VelreNiaProject
{
    public List<ProjectItemCollectionPlant> Plants { get; set; } = [];
    public HmiSettings Settings { get; set; } = new();
    public string DefaultLanguageLcidCode { get; set; } = "1033";
    public List<string> LanguageLcidCodes { get; set; } = ["1033"];
    public List<HmiUser> Users { get; set; } = [];
}
