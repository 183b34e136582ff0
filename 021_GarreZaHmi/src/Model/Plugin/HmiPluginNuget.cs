/*
 * Plain record identifying a NuGet plugin package by its id, name and version.
 */
namespace GarreZa.Hmi.Model.Plugin;

public class HmiPluginNuget
{
    public HmiPluginNugetId Id { get; set; }
    public string Version { get; set; }
    public string Name { get; set; }
}
