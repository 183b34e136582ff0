/*
 * Installs a function library file into a project, or replaces the one already installed. It reads
 * the library, looks for an existing reference with the same product id, and adds the library
 * directly if there is none. Otherwise it compares the installed and new libraries: equal versions
 * are refused with a warning, and deleted templates or connection points need the user's consent.
 * On replacement it removes the old reference, copies the file and registers the new one, merges
 * the library's group infos into the project, and then cleans every sequence's function instances
 * against the comparison result.
 */
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Pages.Drivers.Service;
using GarreZa.Project.Service;
using GarreZa.Project.Upgrade.UpgradeFromOld;
using GarreZa.Shell.View.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Storage.Repository;
using System.IO;
using Calsavex.Shared.Types;
using Bridelor.Project;
using System.Text.Json;
using GarreZa.Project.Model.ProjectItems;

namespace GarreZa.Driver.Services;


/// <summary>
/// Keeps no state of its own beyond the injected services, so each call works only on the project
/// and collection ids it is given.
/// </summary>
internal class FunctionUpdateController : IFunctionUpdateController, IUIController
{
    private readonly ISolutionService _solutionService;
    private readonly IReferenceService _referenceService;
    private readonly IShellUiService _shellUiService;
    private readonly ISequenceInfoService _sequenceInfoService;
    private readonly IFunctionInstanceService _functionInstanceService;
    private readonly IFunctionRelationService _functionRelationService;
    private readonly IGroupInfoService _groupInfoService;
    /// <summary>
    /// Supplies the project's reference folder and finds existing product references, while
    /// _referenceService edits the reference collection itself.
    /// </summary>
    public IProjectReferenceService _projectReferenceService;

    public FunctionUpdateController( ISolutionService solutionService, IReferenceService referenceService, IShellUiService shellUiService, ISequenceInfoService sequenceInfoService, IFunctionInstanceService functionInstanceService, IFunctionRelationService functionRelationService, IProjectReferenceService projectReferenceService, IGroupInfoService groupInfoService )
    {
        _solutionService = solutionService;
        _referenceService= referenceService;
        _shellUiService = shellUiService;
        _sequenceInfoService= sequenceInfoService;
        _functionInstanceService = functionInstanceService;
        _functionRelationService = functionRelationService;
        _projectReferenceService=projectReferenceService;
        _groupInfoService= groupInfoService;
    }


    private LoadedProjectInfo GetProject( ProjectConfigurationId projectId ) =>
        _solutionService.GetProject( projectId );


    /// <summary>
    /// Makes sure the reference folder exists before IncludeLibrary copies the library file into
    /// it, because File.Copy fails when the target directory is missing.
    /// </summary>
    private void CreateFolderIfNotExists(LoadedProjectInfo project)
    {
        var folderPath = _projectReferenceService.GetProjectReferenceFolder( project );
        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }
    }

    /// <summary>
    /// Returns true when the library was added or replaced, and false when the versions are equal
    /// or the user declines a breaking update. The old reference is deleted before the new one is
    /// included, and instance cleanup runs last so that it works against the newly registered
    /// library.
    /// </summary>
    public async Task<bool> IntegrateFunctionLibraryAsync(ProjectConfigurationId projectId, ReferenceDescriptionCollectionId collectionId, string libraryFilePath)
    {

        LoadedProjectInfo project = GetProject(projectId);
        CreateFolderIfNotExists(project);
        var libraryNew = FunctionFileHelper.ReadItemFromPath(libraryFilePath);
        // The library's TemplateId guid serves as its product identity; IncludeLibrary and
        // CreateReferenceDescription use the same value as ProductId.
        var productId = libraryNew.TemplateId.Guid;

        var maybeReference = await _projectReferenceService.FindProductAsync(collectionId, productId, libraryFilePath);
        if (maybeReference.HasNoValue)
        {
            await IncludeLibrary(project, collectionId, libraryFilePath);
            return true;
        }

        var reference = maybeReference.Value;
        var currentLibrary = GetInstalledLibrary(project, reference);

        // Version.Parse throws on malformed strings. Components that are not given count as lower
        // than zero, so "1.2.0" compares above "1.2" and is not treated as the same version. Only
        // equality is rejected, so a lower new version goes through the same replacement path as a
        // higher one.
        var currentLibraryVersion = Version.Parse(currentLibrary.LibraryVersion);
        var newLibraryVersion = Version.Parse(libraryNew.LibraryVersion);

        if (currentLibraryVersion.CompareTo(newLibraryVersion) == 0 )
        {
            _shellUiService.InformUserForWarning(FunctionResource.FunctionUpdateController_InfoSameLibrary);
            return false;
        }

        // The comparison is made against the installed file before that file is overwritten, and
        // its result is reused for cleanup after the new library is in place.
        var compareResult = LibraryCompare.Compare( currentLibrary, libraryNew );

        if(HasBreakingChanges(compareResult ))
        {
            var answer = _shellUiService.AskUserYesNoQuestion(FunctionResource.FunctionUpdateController_BreakingChangeDetectedTitle, FunctionResource.FunctionUpdateController_BreakingChangeDetectedQuestion);
            if (answer.IsAnswerYesSelected == false)
            {
                return false;
            }
        }

        // If the user agrees to a breaking change, it is applied at this point, from here on.
        await _projectReferenceService.DeleteReference(project.ProjectConfiguration.Id, collectionId, reference.Id);
        await IncludeLibrary(project, collectionId, libraryFilePath);
        await CleanupInstanceRelations(project, compareResult);

        return true;
    }


    /// <summary>
    /// Visits each SequenceInfo node in the project tree. If a node's sequence cannot be found, the
    /// return ends the whole loop, so any sequences after it are not cleaned.
    /// </summary>
    private async Task CleanupInstanceRelations(LoadedProjectInfo loadedProjectInfo, LibraryCompareResult compareResult)
    {
        var sequenceInfos = ProjectItemNodeHelper.FindNodes(loadedProjectInfo.ProjectConfiguration, WellKnownProjectItemTypes.SequenceInfo);

        foreach (var sequenceInfoNode in sequenceInfos)
        {
            var sequenceInfoId = new SequenceId(sequenceInfoNode.ItemInfo.InstanceId.Guid);
            var maybeSequence = await _sequenceInfoService.Find(sequenceInfoId);
            if (maybeSequence.HasNoValue)
            {
                return;
            }
            var sequence = maybeSequence.Value;

            // Instances are deleted first. DeleteConnections fetches the collection again, so it
            // only rewrites the instances that survived.
            await DeleteInstances(sequence.FunctionInstanceCollectionId, compareResult.DeletedTemplates );
            await DeleteConnections(sequence.FunctionInstanceCollectionId, compareResult.DeletedConnections);
            await _functionRelationService.CleanupReferencedCollections(sequence);
        }
    }

    /// <summary>
    /// Works from one snapshot of the collection and deletes every instance whose template is in
    /// the deleted list. For example, deleted [A] with instances of templates A, B and A gives two
    /// deletes.
    /// </summary>
    private async Task DeleteInstances(FunctionInstanceCollectionId functionInstanceCollectionId, List< FunctionTemplateId> deletedTemplates)
    {
        var sequenceInstances = await _functionInstanceService.Get( functionInstanceCollectionId );
        foreach (var templateDeleted in deletedTemplates)
        {
            foreach (var instanceOld in sequenceInstances.Instances)
            {
                if (instanceOld.TemplateId.Equals(templateDeleted))
                {
                    await _functionInstanceService.Delete(functionInstanceCollectionId, instanceOld.Id);
                }
            }
        }
    }


    /// <summary>
    /// For each template with a non-empty set of removed points, every instance of that template
    /// keeps only the mappings whose connection point is not in the set. For example, set {p1} with
    /// mappings p1 and p2 leaves only p2. An update is written for each matching instance, even
    /// when none of its mappings was removed.
    /// </summary>
    private async Task DeleteConnections(FunctionInstanceCollectionId functionInstanceCollectionId, Dictionary<FunctionTemplateId, HashSet<FunctionConnectionPointId>> deletedConnections)
    {
        var sequenceInstances = await _functionInstanceService.Get(functionInstanceCollectionId);
        foreach (var connectionSet in deletedConnections)
        {
            if (connectionSet.Value.Count > 0)
            {
                var templateId = connectionSet.Key;
                foreach (var instanceOld in sequenceInstances.Instances)
                {
                    if (instanceOld.TemplateId.Equals(templateId))
                    {
                        List<FunctionConnectionPointMappingDto> remainingMappings = new();
                        foreach (var mapping in instanceOld.Mappings)
                        {
                            if (!connectionSet.Value.Contains(mapping.ConnectionPointId))
                            {
                                remainingMappings.Add(mapping);
                            }
                        }

                        // The instance is read fresh and copied with `with`, so only Mappings
                        // changes and every other field comes from the stored version.
                        var functionInstanceDto = await _functionInstanceService.Get(functionInstanceCollectionId, instanceOld.Id);
                        var newInstance = functionInstanceDto with
                        {
                            Mappings = remainingMappings
                        };
                        await _functionInstanceService.Update(functionInstanceCollectionId, newInstance);
                    }
                }
            }
        }
    }

    

    /// <summary>
    /// Counts a change as breaking only when something was removed; added templates or connection
    /// points alone never trigger the confirmation.
    /// </summary>
    private bool HasBreakingChanges(LibraryCompareResult compareResult)
    {
        if (compareResult.DeletedConnections.Any() || compareResult.DeletedTemplates.Any())
        {
            return true;
        }
        return false;

    }


    /// <summary>
    /// Resolves the stored reference target, which is relative to the project, into a full path and
    /// reads the library file that is currently installed.
    /// </summary>
    private FunctionLibraryInstanceDto GetInstalledLibrary(LoadedProjectInfo project, ReferenceDescriptionDto reference)
    {
        var referenceFilePath = ProjectStorageHelper.CreateFullFilePath(project, reference.ReferenceTargetInfo);
        return FunctionFileHelper.ReadItemFromPath(referenceFilePath);
    }

    /// <summary>
    /// Merges the library's groups, copies the file into the project with overwrite, and then
    /// registers it. The first existing reference with the same product id is replaced by a delete
    /// followed by an add. If no reference matches, Exists decides between Update and Add.
    /// </summary>
    private async Task IncludeLibrary(LoadedProjectInfo project, ReferenceDescriptionCollectionId collectionId, string libraryFilePath)
    {
        var libraryDto = FunctionFileHelper.ReadItemFromPath(libraryFilePath);
        string targetFilePath = CreateProjectLibraryTargetFilePath(project, libraryDto);
        await AddLibraryGroupsToProject(project, libraryDto.GroupInfos);
        // The target name comes from the library Id, so installing the same library id again
        // overwrites the same file.
        File.Copy(libraryFilePath, targetFilePath, true);

        var dto = CreateReferenceDescription(project, libraryDto, targetFilePath);
        var referenceCollection = await _referenceService.Get(collectionId);

        foreach (var reference in referenceCollection.References)
        {
            if (reference.ProductId.Equals(libraryDto.TemplateId.Guid))
            {
                await _referenceService.Delete(collectionId, reference);
                await _referenceService.Add(collectionId, dto);
                return;
            }
        }
        var exists = await _referenceService.Exists(collectionId, dto);
        if (exists)
        {
            await _referenceService.Update(collectionId, dto);
        }
        else
        {
            await _referenceService.Add(collectionId, dto);
        }

    }

    /// <summary>
    /// If the project has no group collection node, the library's groups are skipped without any
    /// error. Groups from the library replace project groups that have the same Id, and among the
    /// library's sets a later one wins over an earlier one. ToDictionary throws if the project
    /// collection already holds duplicate ids.
    /// </summary>
    private async Task AddLibraryGroupsToProject(LoadedProjectInfo project, List< GroupInfoCollectionDto> groupInfosFromLib)
    {
        // find the id
        var nodeC = ProjectItemNodeHelper.FindNode( project.ProjectConfiguration, WellKnownProjectItemTypes.GroupCollection);

        if (nodeC.HasNoValue)
        {
            return;
        }
        var groupId = new GroupInfoCollectionId(nodeC.Value.ItemInfo.InstanceId.Guid);

        var groupInformation = await _groupInfoService.Get(groupId);

        Dictionary<GroupInfoId, GroupInfoDto> groupInfoList=groupInformation.GroupInfos.ToDictionary(gi => gi.Id);

        // add the groups
        foreach (var set in groupInfosFromLib)
        {
            foreach (var groupInfo in set.GroupInfos)
            {
                if (groupInfoList.ContainsKey(groupInfo.Id))
                {
                    groupInfoList[groupInfo.Id] = groupInfo;
                }
                else
                {
                    groupInfoList.Add(groupInfo.Id, groupInfo);
                }
            }
        }

        var gi = groupInformation with
        {
            GroupInfos = groupInfoList.Values.ToList()
        };

        await _groupInfoService.Update(gi);
    }


    /// <summary>
    /// The reference Id is taken from the library Id and ProductId from its TemplateId; the target
    /// path is stored relative to the project so that GetInstalledLibrary can resolve it later.
    /// </summary>
    private ReferenceDescriptionDto CreateReferenceDescription(LoadedProjectInfo project, FunctionLibraryInstanceDto libraryDto, string targetFilePath)
    {
        var relative = ProjectStorageHelper.CreateRelativeFromProjectPath(targetFilePath, project);

        return new ReferenceDescriptionDto( libraryDto.Name )
        {
             Id= new ReferenceDescriptionId( libraryDto.Id.Guid )
            , Description = libraryDto.Description
            , ReferenceTargetInfo = relative
            , ReferenceTargetType = ReferenceTargetType.BridelorFunction
            , ProductVersion = libraryDto.LibraryVersion
            , ProductId = libraryDto.TemplateId.Guid
        };
    }

    /// <summary>
    /// Places the library in the project reference folder, named after the library Id and the
    /// FunctionLibrary item type.
    /// </summary>
    private string CreateProjectLibraryTargetFilePath(LoadedProjectInfo project, FunctionLibraryInstanceDto lib)
    {
        var basePath = _projectReferenceService.GetProjectReferenceFolder(project);
        return ProjectFileHelper.ToProjectItemFilePath(basePath, lib.Id, WellKnownProjectItemTypes.FunctionLibrary);
    }
}
