/*
 * Rebuilds a project with each sequence's logic diagram dissolved, walking plant, hardware zones
 * and sequences in turn. Each level builds a copy with record `with` expressions, so the input
 * project is left unmodified. The first error at any level stops the walk, and its validation
 * issues are passed upward as the result. A sequence is parsed, turned into a graph and validated,
 * and only then handed to SequenceManipulator.
 */
using Bridelor.Project.Build.Parser;
using Bridelor.Project.Build.Dissolve;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Validation;
using System.Collections.Generic;

namespace Bridelor.Project.Build
{
    internal static class ProjectDissolveHelper
    {
        /// <summary>
        /// Only Plants[0] is dissolved, and the returned project's Plants list contains just that
        /// one dissolved plant.
        /// </summary>
        internal static BridelorProjectDissolveResult<BridelorProject> Dissolve(BridelorProject original)
        {
            var dissolvedPlantResult = Dissolve(original.Plants[0]);

            var assemblyResult = new BridelorProjectDissolveResult<BridelorProject>();

            // On failure, a fresh result holding only the plant's issues is returned.
            if (dissolvedPlantResult.HasErrors)
            {
                assemblyResult.AddIssues(dissolvedPlantResult.ValidationIssues);
                return assemblyResult;
            }

            assemblyResult = BridelorProjectDissolveResult<BridelorProject>.Create(original with
            {
                Plants = new List<ProjectItemCollectionPlant>{ dissolvedPlantResult.Data} 
            });
            return assemblyResult;
        }

        /// <summary>
        /// Hardware zones are dissolved in order. If the second of three zones fails, its issues
        /// are returned and the third is never visited.
        /// </summary>
        private static ValidationResult<ProjectItemCollectionPlant> Dissolve(ProjectItemCollectionPlant original)
        {
            var newHwInfoCollections = new List<ProjectItemCollectionHwInfo>();
            foreach (var hardwareInfo in original.HardwareZones)
            {
                var dissolvedHwInfo = Dissolve(hardwareInfo);

                if (dissolvedHwInfo.HasErrors)
                {
                    return ProjectValidationResult<ProjectItemCollectionPlant>.Create(dissolvedHwInfo.ValidationIssues);
                }
                newHwInfoCollections.Add(dissolvedHwInfo.Data);
            }
            return ProjectValidationResult<ProjectItemCollectionPlant>.Create(original with { HardwareZones = newHwInfoCollections });
        }

        /// <summary>
        /// Uses the same pattern one level down: sequences are dissolved in order, and the first
        /// sequence with errors ends the loop.
        /// </summary>
        private static ValidationResult<ProjectItemCollectionHwInfo> Dissolve(ProjectItemCollectionHwInfo original)
        {
            var newSequenceCollections = new List<ProjectItemCollectionSequence>();
            foreach (var sequence in original.Sequences)
            {
                var dissolvedSequence = Dissolve(sequence);
                if (dissolvedSequence.HasErrors)
                {
                    return ProjectValidationResult<ProjectItemCollectionHwInfo>.Create(dissolvedSequence.ValidationIssues);
                }
                newSequenceCollections.Add(dissolvedSequence.Data);
            }
            return ProjectValidationResult<ProjectItemCollectionHwInfo>.Create(original with { Sequences = newSequenceCollections });
        }

        internal static ValidationResult<ProjectItemCollectionSequence> Dissolve(ProjectItemCollectionSequence item)
        {
            // A diagram with no steps has nothing to parse, so the sequence is returned as it is.
            if (item.LogicDiagram.Steps.Count <= 0)
            {
                return ProjectValidationResult<ProjectItemCollectionSequence>.Create(item);
            }

            // Parse, ParseGraph and Validate must run in this order. The graph is built from the
            // parse result, and validation needs both of them together with the diagram.
            var logicDiagramParseInfo = LogicDiagramParser.Parse(item.LogicDiagram);
            var graphInfo = LogicDiagramParser.ParseGraph(logicDiagramParseInfo);
            var validationResult = LogicDiagramValidator.Validate(graphInfo, logicDiagramParseInfo, item.LogicDiagram);
            if (validationResult.HasErrors)
            {
                return ProjectValidationResult<ProjectItemCollectionSequence>.Create(validationResult.ValidationIssues);
            }
            return Dissolve(item, logicDiagramParseInfo, graphInfo);
        }

        /// <summary>
        /// Only the first element of the tuple returned by SequenceManipulator.Dissolve is kept,
        /// and it is wrapped without adding any issues.
        /// </summary>
        private static ValidationResult<ProjectItemCollectionSequence> Dissolve(
            ProjectItemCollectionSequence item,
            LogicDiagramGeneralParseInfo parsed,
            LogicDiagramGraphParseInfo parsedGraph)
        {
            var sequenceManipulator = new SequenceManipulator(item);
            
            return ProjectValidationResult<ProjectItemCollectionSequence>.Create(sequenceManipulator.Dissolve(parsed, parsedGraph).Item1);
        }
    }
}
