/*
 * Plain record naming a plugin DLL by its id, file path and name.
 */
namespace GarreZa.Hmi.Model.Plugin;

public class HmiPluginDll
{
    public HmiPluginDllId Id { get; set; }
    public string Path { get; set; }
    public string Name { get; set; }
}
