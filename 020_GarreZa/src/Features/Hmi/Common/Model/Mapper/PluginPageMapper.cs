/*
 * Converts project DTOs into HMI plugin model objects: a page DTO is mapped field by field, and
 * reference lists are filtered by target type into either NuGet entries or DLL entries, with DLL
 * paths resolved against the loaded project.
 */
using GarreZa.Project.Service;
using GarreZa.Project.Upgrade.UpgradeFromOld;
using GarreZa.Hmi.Model.Plugin;

namespace GarreZa.Features.Hmi.Common.Model.Mapper;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

internal static class PluginPageMapper
{
    /// <summary>
    /// Each id is rebuilt from the DTO's Guid in the HMI id type, so the page and its model share
    /// one Guid.
    /// </summary>
    public static HmiPluginPage MapPluginPageToHmiPluginPage(HmiPluginPageDto page)
    {
        return new HmiPluginPage
        {
            Name = page.Name,
            Id   = new HmiPluginId(page.Id.Guid),
            Code = page.Code
        };
    }

    public static List<HmiPluginNuget> GetNugetFromReferences(
        IEnumerable<ReferenceDescriptionDto> references)
    {
        var projectPluginNugets = new List<HmiPluginNuget>();


        foreach (var reference in references)
        {
            // Only NuGet COM references pass, so an empty or DLL-only input yields an empty list.
            if (reference.ReferenceTargetType != ReferenceTargetType.NugetComReference) continue;
            projectPluginNugets.Add(new HmiPluginNuget
            {
                Id      = new HmiPluginNugetId(reference.Id.Guid),
                Name    = reference.Name,
                Version = reference.ProductVersion
            });
        }

        return projectPluginNugets;
    }


    public static List<HmiPluginDll> GetDllsFromReferences(
        LoadedProjectInfo         projectinfo,
        IEnumerable<ReferenceDescriptionDto> references)
    {
        var projectPluginDlls = new List<HmiPluginDll>();


        foreach (var reference in references)
        {
            // This mirrors the NuGet filter: only DllFile references become entries, and they keep
            // the input order.
            if (reference.ReferenceTargetType != ReferenceTargetType.DllFile) continue;
            // ReferenceTargetInfo and the project info go to ProjectStorageHelper to build the
            // full path stored on the entry.
            var path            = ProjectStorageHelper.CreateFullFilePath(projectinfo, reference.ReferenceTargetInfo);
            var projectPluginDll = new HmiPluginDll
            {
                Id   = new HmiPluginDllId(reference.Id.Guid),
                Name = reference.Name,
                Path = path
            };
            projectPluginDlls.Add(projectPluginDll);
        }

        return projectPluginDlls;
    }
}
