/*
 * Declares a shared service for the references of a project. It looks up reference and product
 * descriptions in a reference collection, lists a project's libraries and returns its reference
 * folder. It also checks for, adds and deletes NuGet, DLL and Bridelor function references. The
 * lookups return Maybe, so callers must handle the empty case.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Project.Service
{
    internal interface IProjectReferenceService : ISharedService
    {
        Task<Maybe<ReferenceDescriptionDto>> FindReferenceAsync(
            ReferenceDescriptionCollectionId collectionId, string libraryFilePath);

        /// <summary>
        /// Same lookup as FindReferenceAsync, with an extra product Guid.
        /// </summary>
        Task<Maybe<ReferenceDescriptionDto>> FindProductAsync(
            ReferenceDescriptionCollectionId collectionId, Guid productId, string libraryFilePath);

        string GetProjectReferenceFolder(LoadedProjectInfo project);

        Task<List<FunctionLibraryInstanceDto>> GetProjectLibraries(
            ProjectConfigurationId projectId);

        Task DeleteReference(ProjectConfigurationId projectId,
            ReferenceDescriptionCollectionId collectionId, ReferenceDescriptionId id);

        Task<bool> NugetExistsAsync(ReferenceDescriptionCollectionId collectionId,
            string nugetReferenceName);

        Task AddNugetAsync(ReferenceDescriptionCollectionId collectionId,
            string nugetName, string version);

        Task<bool> DllExistsAsync(ReferenceDescriptionCollectionId collectionId,
            string dllName);

        /// <summary>
        /// Unlike AddNugetAsync, adding a DLL also takes the project id besides the collection id,
        /// and a file path instead of a name and version.
        /// </summary>
        Task AddDllAsync(ProjectConfigurationId projectId,
            ReferenceDescriptionCollectionId collectionId, string filePathDll);

        Task<bool> BridelorFunctionReferenceExistsAsync(
            ReferenceDescriptionCollectionId collectionId, string libraryFilePath);
    }
}
