/*
 * Upgrade steps that each take a loaded project and return a copy holding a changed configuration
 * tree. The first two steps look for the structure they would add and skip it where it already
 * exists. The HMI step also requires a target system node as its anchor. New storage is created
 * through IProjectItemAddHelperService before the matching node is inserted into the tree, and
 * ToProject then wraps the new tree in a copy of the project record.
 */
using Calsavex.Shared.Types.Maybe;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.WellKnownIds;

using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;

using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

#pragma warning disable CA1825 // Avoid zero-length array allocations.


namespace GarreZa.Project.Upgrade
{
    /// <summary>
    /// Updates the solutions from early versions of GarreZa to the current version.
    /// </summary>
    internal static class ProjectUpdater
    {
        internal static async Task<LoadedProjectInfo> CreateHmiIfNotExistsStorage(LoadedProjectInfo project, IProjectItemAddHelperService projectItemAddHelperService)
        {
            var modifiedConfig = project.ProjectConfiguration;

            string sourceDir = project.TargetInfo.SourceFolder;
            var hmiInstancesToDelete = new List<ProjectItemInstanceId>();

            var hmiTemplateNode = ProjectItemNodeHelper.FindNode(modifiedConfig, WellKnownProjectItemTypes.HmiSettings);
            if (hmiTemplateNode.HasValue)
            {
                // There is already a hmi template, so nothing to do
                return ToProject(project, modifiedConfig);
            }

            // Add the new hmi configuration after the target system information, if possible that is.
            var targetConfigNode = ProjectItemNodeHelper.FindNode(modifiedConfig, WellKnownProjectItemTypes.TargetSystemInfo);
            ProjectItemInstanceId target;
            if (targetConfigNode.HasValue)
            {
                target = targetConfigNode.Value.ItemInfo.InstanceId;
            }
            else
            {
                // Without a target system node, nothing is added or removed, so any old HmiInfo
                // and localization nodes are kept.
                return ToProject(project, modifiedConfig);
            }

            // The old HmiInfo and LocalizationCollection nodes, where FindNode returns one, are
            // gathered so they can be removed after the new HMI node is created.
            var oldHmiInstanceNode = ProjectItemNodeHelper.FindNode(modifiedConfig, WellKnownProjectItemTypes.HmiInfo);
            if (oldHmiInstanceNode.HasValue)
            {
                hmiInstancesToDelete.Add(oldHmiInstanceNode.Value.ItemInfo.InstanceId);
            }

            var oldLocalizationNode = ProjectItemNodeHelper.FindNode(modifiedConfig, WellKnownProjectItemTypes.LocalizationCollection);
            if (oldLocalizationNode.HasValue)
            {
                hmiInstancesToDelete.Add(oldLocalizationNode.Value.ItemInfo.InstanceId);
            }

            // The service receives the SourceFolder and the unmodified project. The node it
            // returns is inserted only after the old nodes are removed.
            ProjectConfigurationNodeDto hmiConfigNode = await projectItemAddHelperService.AddNewHmiWithChildNodes(sourceDir, project);

            modifiedConfig = ProjectItemNodeHelper.RemoveNodes(project.ProjectConfiguration, hmiInstancesToDelete.ToArray());
            // The target is a TargetSystemInfo node and not in the removal list, so it still
            // exists as the anchor for AddNodeAfter.
            modifiedConfig = ProjectItemNodeHelper.AddNodeAfter(modifiedConfig, hmiConfigNode, target);

            return ToProject(project, modifiedConfig);
        }


        internal static async Task<LoadedProjectInfo> CreateFunctionCompositionsIfNotExistsStorage(LoadedProjectInfo project, IProjectItemAddHelperService projectItemAddHelperService)
        {
            var modifiedConfig = project.ProjectConfiguration;

            string sourceDir = project.TargetInfo.RootFolder;
            var compositionLookupNodesToInsert = new List<(ProjectItemInstanceId Target, string SourceDir)>();

            // Walks exactly three levels: PlantInfo under the root, HwZoneInfo under it, then
            // SequenceInfo under that. Sequences at any other depth are not visited.
            foreach (var rootNode in modifiedConfig.Children)
            {
                if (rootNode.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo))
                {
                    foreach (var plantNode in rootNode.Value.Children)
                    {
                        if (plantNode.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
                        {
                            foreach (var hwZoneNode in plantNode.Value.Children)
                            {
                                if (hwZoneNode.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
                                {
                                    var sequenceRef = hwZoneNode.Value.DestinationPath;
                                    var sequenceRefSubFolder = Path.GetDirectoryName(sequenceRef);
                                    // The storage folder is the sequence's own folder under
                                    // RootFolder. For example, RootFolder C:\P and DestinationPath
                                    // Seq\S1.seq give C:\P\Seq.
                                    var sequenceRefFull = Path.Combine(sourceDir, sequenceRefSubFolder);

                                    // Starts as an empty node and is replaced by a
                                    // FunctionInstanceCollection child, if the sequence has one.
                                    ProjectConfigurationNodeDto targetNode = new(new(""));
                                    bool foundFunctionCompositionCollection = false;
                                    // All children are scanned with no early exit, so with several
                                    // FunctionInstanceCollection children, the last one becomes
                                    // the anchor.
                                    foreach (var sequenceNode in hwZoneNode.Value.Children)
                                    {
                                        if (sequenceNode.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionCompositionInstanceCollection))
                                        {
                                            foundFunctionCompositionCollection = true;
                                        }
                                        if (sequenceNode.Value.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.FunctionInstanceCollection))
                                        {
                                            targetNode = sequenceNode.Value;
                                        }
                                    }

                                    // Only sequences without a
                                    // FunctionCompositionInstanceCollection child get one, which
                                    // keeps reruns from adding duplicates.
                                    if (!foundFunctionCompositionCollection)
                                    {
                                        compositionLookupNodesToInsert.Add((targetNode.ItemInfo.InstanceId, sequenceRefFull));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Inserts run after the walk, and each AddNodeAfter starts from the tree returned by
            // the previous one, so all new nodes accumulate.
            foreach (var inst in compositionLookupNodesToInsert)
            {
                var fiCollection = ProjectItemFactory.CreateEmptyFunctionCompositionInstanceCollection();

                // Each sequence gets its own empty collection, created in storage in that
                // sequence's folder before its node joins the tree.
                var configNode = await projectItemAddHelperService.CreateFunctionCompositionInstanceCollectionNodeInStorage(inst.SourceDir, fiCollection, project);
                modifiedConfig = ProjectItemNodeHelper.AddNodeAfter(modifiedConfig, configNode, inst.Target);
            }

            return ToProject(project, modifiedConfig);
        }


        /// <summary>
        /// Only ProjectType None is changed, to BridelorStandard; every other type is kept. Nothing
        /// is awaited, so the returned task is already complete.
        /// </summary>
        internal static async Task<LoadedProjectInfo> ChangeProjectTypeIfNecessary(LoadedProjectInfo project)
        {
            var modifiedConfig = project.ProjectConfiguration;

            if (modifiedConfig.ProjectType == Bridelor.Project.Model.Types.ProjectType.None)
            {
                // The with-expression makes a copy, so the caller's configuration object keeps
                // ProjectType None.
                modifiedConfig = modifiedConfig with { ProjectType = Bridelor.Project.Model.Types.ProjectType.BridelorStandard };
                return ToProject(project, modifiedConfig);
            }

            return ToProject(project, modifiedConfig);
        }


        /// <summary>
        /// Replaces only ProjectConfiguration in a copy of the record; TargetInfo and all other
        /// members are carried over unchanged.
        /// </summary>
        private static LoadedProjectInfo ToProject(LoadedProjectInfo project, ProjectConfigurationDto projectConfig)
        {
            return project with { ProjectConfiguration = projectConfig };
        }
    }
}
