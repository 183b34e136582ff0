/*
 * Manages a project's references: function libraries read from a per-project reference folder, DLL
 * files copied into that folder, and NuGet packages recorded by name and version. The folder sits
 * under "Seo/References" next to the project file, which is found through ISolutionService. It is
 * created on demand before libraries are read or a DLL is copied. Reference records live in
 * collections held by IReferenceService. Lookups match them by name, by the id read from a library
 * file, or by product id. Deleting a reference that is not a NuGet reference also deletes its
 * copied file before the record is removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Storage.Repository;

namespace GarreZa.Project.Service;

internal class ProjectReferenceService : IProjectReferenceService, ISharedService
{
    private readonly ISolutionService _solutionService;
    private readonly Bridelor.Project.Model.Service.IReferenceService _referenceService;

    /// <summary>
    /// Relative to the project file's directory, built with Path.Combine so the platform's
    /// separator is used.
    /// </summary>
    private static readonly string FolderRelativeReferences =  Path.Combine("Seo", "References");

    public ProjectReferenceService(ISolutionService solutionService,
        Bridelor.Project.Model.Service.IReferenceService referenceService)
    {
        _solutionService = solutionService;
        _referenceService = referenceService;
    }

    private void CreateFolderIfNotExists(LoadedProjectInfo project)
    {
        string folder = GetProjectReferenceFolder(project);
        if (!Directory.Exists(folder))
        {
            Directory.CreateDirectory(folder);
        }
    }

    public string GetProjectReferenceFolder(LoadedProjectInfo project)
    {
        // For a project file at /work/plant/a.proj this yields /work/plant/Seo/References.
        string path = Path.Combine(Path.GetDirectoryName(project.FullFilePath)!, FolderRelativeReferences);
        return path;
    }

    public async Task<List<FunctionLibraryInstanceDto>> GetProjectLibraries(ProjectConfigurationId projectId)
    {
        var loadedProjectInfo = _solutionService.GetProject(projectId);
        string path = GetProjectReferenceFolder(loadedProjectInfo);
        // The folder is created before reading, so a project without references reads an empty
        // folder instead of a missing one.
        CreateFolderIfNotExists(loadedProjectInfo);
        return FunctionFileHelper.ReadItemsFromPath(path);
    }

    public async Task DeleteReference(ProjectConfigurationId projectId,
        ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionId id)
    {
        var data = await _referenceService.Get(collectionId, id);
        // NuGet references have no file on disk (their ReferenceTargetInfo is empty), so only the
        // other reference types have a file removed.
        if (data.ReferenceTargetType != Bridelor.Project.Model.Types.ReferenceTargetType.NugetComReference)
        {
            var loadedProjectInfo = _solutionService.GetProject(projectId);
            var filePath =
                Upgrade.UpgradeFromOld.ProjectStorageHelper.CreateFullFilePath(loadedProjectInfo,
                    data.ReferenceTargetInfo);
            File.Delete(filePath);
        }

        // The record is removed after the file, so it is still present if deleting the file
        // throws.
        await _referenceService.Delete(collectionId, data);
    }



    public async Task<bool> NugetExistsAsync(ReferenceDescriptionCollectionId collectionId, string nugetReferenceName)
    {
        return await ReferenceExistsAsync(collectionId, nugetReferenceName);
    }

    public async Task AddNugetAsync(ReferenceDescriptionCollectionId collectionId, string nugetName, string version)
    {
        // A new Guid is generated for each call, so the name check is the only guard against
        // adding the same package twice.
        var description = new ReferenceDescriptionDto(nugetName)
        {
            Id = new ReferenceDescriptionId(Guid.NewGuid()),
            Description = nugetName,
            ReferenceTargetInfo = "",
            ReferenceTargetType = Bridelor.Project.Model.Types.ReferenceTargetType.NugetComReference,
            ProductVersion = version
        };
        await _referenceService.Add(collectionId,description);
    }

    public async Task<bool> DllExistsAsync(ReferenceDescriptionCollectionId collectionId, string dllName)
    {
        return await ReferenceExistsAsync(collectionId, dllName);
    }

    public async Task AddDllAsync(ProjectConfigurationId projectId,ReferenceDescriptionCollectionId collectionId, string filePathDll)
    {
        var pi = _solutionService.FindLoadedProject(projectId).Value;
        CreateFolderIfNotExists(pi);
        var fileName = Path.GetFileName(filePathDll);
        var path = GetProjectReferenceFolder(pi);
        string fullFilePath = Path.Combine(path, fileName);
        // The stored target is the copied file's path relative to the project, not the path of the
        // source DLL.
        var relativFileName = Upgrade.UpgradeFromOld.ProjectStorageHelper.CreateRelativeFromProjectPath(fullFilePath,pi);
        // Overwrite is enabled, so adding a DLL with the same file name replaces the earlier copy
        // in the reference folder.
        File.Copy(filePathDll, fullFilePath,true);
        // The version is read from the source file, which has the same content as the copy just
        // made.
        System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePathDll);
        var description = new ReferenceDescriptionDto(Path.GetFileName(filePathDll))
        {
            Id = new ReferenceDescriptionId(Guid.NewGuid()),
            Description = Path.GetFileName(filePathDll),
            ReferenceTargetInfo = relativFileName,
            ReferenceTargetType = Bridelor.Project.Model.Types.ReferenceTargetType.DllFile,
            ProductVersion = myFileVersionInfo.FileVersion
        };

        await _referenceService.Add(collectionId,description);
    }

    public async Task<Maybe<ReferenceDescriptionDto>> FindReferenceAsync(ReferenceDescriptionCollectionId collectionId,string libraryFilePath)
    {
        // The library file's id Guid serves as the reference id, so a library and its reference
        // record share one Guid.
        var item = FunctionFileHelper.ReadItemFromPath(libraryFilePath);
        var id = new ReferenceDescriptionId(item.Id.Guid);
        var found = await _referenceService.Get(collectionId);
        if (found.References.Any(x => x.Id.Equals(id)))
        {
            // When several references match, the first one in collection order is returned.
            return found.References.First(x => x.Id.Equals(id));
        }

        return Maybe.Nothing<ReferenceDescriptionDto>();
    }
    /// <summary>
    /// Find the reference dll by product id
    /// </summary>
    public async Task<Maybe<ReferenceDescriptionDto>> FindProductAsync(ReferenceDescriptionCollectionId collectionId, Guid productId, string libraryFilePath)
    {
        var item = FunctionFileHelper.ReadItemFromPath(libraryFilePath);
        var found = await _referenceService.Get(collectionId);
        // Only ProductId is compared; the library file read above plays no part in the match.
        if (found.References.Any(x => x.ProductId.Equals(productId)))
        {
            return found.References.First(x => x.ProductId.Equals(productId));
        }

        return Maybe.Nothing<ReferenceDescriptionDto>();
    }

    public async Task<bool> BridelorFunctionReferenceExistsAsync(ReferenceDescriptionCollectionId collectionId,
        string libraryFilePath)
    {
        // Same id derivation as FindReferenceAsync, but it reports only whether a match exists.
        var item = FunctionFileHelper.ReadItemFromPath(libraryFilePath);
        var id = new ReferenceDescriptionId(item.Id.Guid);
        var found = await _referenceService.Get(collectionId);
        if (found.References.Any(x => x.Id.Equals(id)))
        {
            return true;
        }

        return false;
    }

    private async Task<bool> ReferenceExistsAsync(ReferenceDescriptionCollectionId collectionId, string name)
    {
        var found = await _referenceService.Get(collectionId);
        // string.Equals is ordinal and case-sensitive, so "Foo.dll" and "foo.dll" count as
        // different references.
        if (found.References.Any(x => x.Name.Equals(name)))
        {
            return true;
        }

        return false;
    }
}
