/*
 * Collects every process value info from the object graph that HmiProcessValueHelper builds out of
 * the project's definitions and HMI settings. It walks that graph recursively and then removes
 * values that share an id.
 */
using System.Collections;
using Calsavex.Connectivity.Common;
using GarreZa.Hmi.Common.BridelorProject.ProcessValue;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.ProcessValue;

public static class ProcessValueInfoExtensions
{
    /// <summary>
    /// Every process value of the project's plant, hardware zones, sequences and steps, built from
    /// the definitions for the HMI settings; a value listed twice is taken once.
    /// </summary>
    public static List<IProcessValueInfo> GetAllProcessValueInfos(this IProjectService projectService)
    {
        var plant = HmiProcessValueHelper.GenerateProcessValues(projectService.GetProcessValueDefinitions(), projectService.GetHmiSettings());
        var infos = new List<IProcessValueInfo>();
        Collect(plant, infos);
        // DistinctBy keeps the first info met for each id.
        return infos.DistinctBy(info => info.Id).ToList();
    }

    /// <summary>
    /// A value info is added and not entered. For a dictionary, only its values are walked and its
    /// keys are ignored.
    /// </summary>
    private static void Collect(object? node, List<IProcessValueInfo> infos)
    {
        switch (node)
        {
            case null:
                return;
            case IProcessValueInfo info:
                infos.Add(info);
                return;
            case IDictionary dictionary:
                foreach (var value in dictionary.Values)
                {
                    Collect(value, infos);
                }
                return;
        }

        // Other objects are entered only when their type's namespace starts with
        // GarreZa.Hmi.Common. They are walked through every public property that has no index
        // parameters. Objects from any other namespace, such as strings, are not entered.
        if (node.GetType().Namespace?.StartsWith("GarreZa.Hmi.Common", StringComparison.Ordinal) == true)
        {
            foreach (var property in node.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0))
            {
                Collect(property.GetValue(node), infos);
            }
        }
    }
}
