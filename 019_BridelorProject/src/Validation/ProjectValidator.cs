/*
 * Validates a whole project by walking its tree and handing each item kind to its own validator,
 * concatenating every returned issue into one result. The walk goes plant, then hardware zone,
 * then sequence. At each level a parameter lookup is built with ToLookup and handed down as the
 * scope for the CMZ, zone, step and function checks. Zones and sequences from every plant are
 * gathered during the walk, so name uniqueness is checked across the whole project afterwards.
 * ValidateSequence runs the same sequence checks alone, using a scope supplied by the caller.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.Nothing;
using Calsavex.Shared.Types.IssueHandling;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.Project.Validation
{
    public static class ProjectValidator
    {
        /// <summary>
        /// Builds an error not tied to any project item, using the unknown-generation issue id.
        /// IssueConverter.Unknown supplies the item context.
        /// </summary>
        public static ProjectValidationIssue CreateUnknownIssue()
        {
            return IssueConverter.Unknown(Issue.Error(WellKnownProjectIssueIds.IssueUnknownGenerationError, "Unknown generation issue. Please send logfile to Bridelor Support."));
        }

        /// <summary>
        /// Issues appear in walk order. Target system and localization issues come first. Then, for
        /// each plant, come its name, cross-sequence, parameter, CMZ and hardware-zone issues. The
        /// project-wide uniqueness issues come last. No step stops the walk early, so all issues
        /// the validators return are reported.
        /// </summary>
        public static ProjectValidationResult<Nothing> Validate(BridelorProject project)
        {
            var result = new ProjectValidationResult<Nothing>();
            var resultIssues = new List<ProjectValidationIssue>();

            resultIssues.AddRange(CommonValidator.Validate(project.TargetSystemInfo));
            resultIssues.AddRange(Validate(project.Localizations));
            // These lists are filled across all plants, not per plant, so two plants with a
            // same-named zone or sequence still produce a uniqueness issue.
            var allZonesWithinHwZoneAndPlant = new List<ProjectItemCollectionHwInfo>();
            var allSequencesWithinHwZoneAndPlant = new List<ProjectItemCollectionSequence>();
            foreach (var plant in project.Plants)
            {
                var issue = ValidationHelper.ValidateVariableName(plant.PlantInfo.Name);
                if (issue.HasValue)
                {
                    resultIssues.Add(IssueConverter.Convert(plant.PlantInfo, issue.Value));
                }

                resultIssues.AddRange(Validate(plant));
                resultIssues.AddRange(Validate(plant.ParameterCollection));
                // Plant-level CMZs are checked against a lookup built from the plant's parameter
                // collection alone.
                resultIssues.AddRange(Validate(plant.CmzCollection, plant.ParameterCollection.ToLookup()));
                resultIssues.AddRange(ValidateHwZones(plant));

                foreach (var hwZone in plant.HardwareZones)
                {
                    allZonesWithinHwZoneAndPlant.Add(hwZone);
                    allSequencesWithinHwZoneAndPlant.AddRange(hwZone.Sequences);
                }
            }

            // Must run after the plant loop, because it needs the zones and sequences of every
            // plant.
            resultIssues.AddRange(ValidateUniqueNames(allZonesWithinHwZoneAndPlant, allSequencesWithinHwZoneAndPlant));
            result.AddIssues(resultIssues);
            return result;
        }

        private static IEnumerable<ProjectValidationIssue> Validate(ProjectItemCollectionPlant plant)
        {
            return CrossSequenceValidator.Validate(plant.CrossSequenceInfosPlant, plant);
        }

        /// <summary>
        /// Names are compared after ToUpper, so the check ignores case. With zones "Mixer", "MIXER"
        /// and "mixer", the first passes and the second and third each get an issue, and the
        /// message shows the upper-cased name. Zones and sequences use separate sets, so a zone and
        /// a sequence may share a name.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> ValidateUniqueNames(List<ProjectItemCollectionHwInfo> allHwZones, List<ProjectItemCollectionSequence> allSequences)
        {
            List<ProjectValidationIssue> resultIssues = [];
            var zoneNames = new HashSet<string>();
            var sequenceNames = new HashSet<string>();

            foreach (var hwZone in allHwZones)
            {
                var name = hwZone.HardwareZoneInfo.Name.ToUpper();
                if (zoneNames.Contains(name))
                {
                    var issue = Issue.Error(WellKnownProjectIssueIds.IssueNameMustBeUnique, $"The name of the Hardware Zone must be unique. '{name}'");
                    resultIssues.Add(IssueConverter.Convert(hwZone.HardwareZoneInfo, issue));
                }

                // The name is added after the check, so only later duplicates are flagged and the
                // first occurrence never is.
                zoneNames.Add(name);
            }

            foreach (var sequence in allSequences)
            {
                var name = sequence.SequenceInfo.Name.ToUpper();
                if (sequenceNames.Contains(name))
                {
                    var issue = Issue.Error(WellKnownProjectIssueIds.IssueNameMustBeUnique, $"The name of the Sequence must be unique. '{name}'");
                    resultIssues.Add(IssueConverter.Convert(sequence.SequenceInfo, issue));
                }
                sequenceNames.Add(name);
            }

            return resultIssues;
        }

        /// <summary>
        /// For each zone this checks the name and builds the zone scope from the plant parameters
        /// and the zone's parameter collections. It then validates those collections and runs the
        /// CMZ and sequence checks against that scope.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> ValidateHwZones(ProjectItemCollectionPlant plant)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var hwZone in plant.HardwareZones)
            {
                var issueHandlinghwZone = ValidationHelper.ValidateVariableName(hwZone.HardwareZoneInfo.Name);
                if (issueHandlinghwZone.HasValue)
                {
                    resultIssues.Add(IssueConverter.Convert(hwZone.HardwareZoneInfo, issueHandlinghwZone.Value));
                }
                // The scope built here is shared by the zone's CMZ check and passed on to its
                // sequences, each of which builds its own lookup from it.
                var parentParameter = plant.ParameterCollection.ToLookup(hwZone.ParameterCollection.ToArray());
                resultIssues.AddRange(Validate(hwZone.ParameterCollection));
                resultIssues.AddRange(Validate(hwZone.CmzCollection, parentParameter));
                resultIssues.AddRange(ValidateSequences(hwZone.Sequences, parentParameter, plant));
            }
            return resultIssues;
        }

        private static IEnumerable<ProjectValidationIssue> ValidateSequences(List<ProjectItemCollectionSequence> sequences, Dictionary<ParameterId, ParameterDto> parameterParent, ProjectItemCollectionPlant plant)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var sequence in sequences)
            {
                // A lookup is built for each sequence from the zone scope and that sequence's
                // parameter collection.
                var parentParameter = parameterParent.ToLookup
                    ([
                        sequence.ParameterCollection,
                    ]);

                resultIssues.AddRange(ValidateSequenceInternal(sequence, parentParameter, plant));
            }
            return resultIssues;
        }

        /// <summary>
        /// Validates one sequence outside the full walk. The caller must supply the scoped
        /// parameter lookup that the full walk would otherwise build, and the sequence name's
        /// project-wide uniqueness is not checked here.
        /// </summary>
        public static ProjectValidationResult<Nothing> ValidateSequence(ProjectItemCollectionSequence sequence, Dictionary<ParameterId, ParameterDto> scopedParameter, ProjectItemCollectionPlant plant)
        {
            var result = new ProjectValidationResult<Nothing>();
            var resultIssues = new List<ProjectValidationIssue>();
            resultIssues.AddRange(ValidateSequenceInternal(sequence, scopedParameter, plant));
            result.AddIssues(resultIssues);
            return result;
        }

        /// <summary>
        /// Runs the sequence-level validators in a fixed order and concatenates their issues: name,
        /// parameters, CMZs, zones, steps, logic diagram, function instances, function compositions
        /// and interlocks. The zone and function checks also receive plant-wide inputs, the project
        /// variables and function templates, taken from the plant argument.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> ValidateSequenceInternal(ProjectItemCollectionSequence sequence, Dictionary<ParameterId, ParameterDto> scopedParameter, ProjectItemCollectionPlant plant)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            var issue = ValidationHelper.ValidateVariableName(sequence.SequenceInfo.Name);
            if (issue.HasValue)
            {
                resultIssues.Add(IssueConverter.Convert(sequence.SequenceInfo, issue.Value));
            }

            // The single collections are wrapped in collection expressions so the enumerable
            // overloads below handle them.
            resultIssues.AddRange(Validate([sequence.ParameterCollection]));
            resultIssues.AddRange(Validate([sequence.CmzCollection], scopedParameter));
            resultIssues.AddRange(Validate(sequence.ZoneCollection, sequence.ZoneOperandCollection, scopedParameter, plant.ProjectVariables, plant.FunctionLiteReferences));
            resultIssues.AddRange(Validate(sequence.StepCollection, sequence.ZoneOperandCollection, scopedParameter));
            resultIssues.AddRange(Validate(sequence.LogicDiagram));
            resultIssues.AddRange(Validate(sequence.FunctionInstanceCollection, plant.FunctionReferences, scopedParameter));
            resultIssues.AddRange(Validate(sequence.FunctionCompositionInstanceCollection, sequence.FunctionInstanceCollection));
            resultIssues.AddRange(Validate(sequence.InterlockCollection, sequence.ZoneCollection));

            return resultIssues;
        }

        /// <summary>
        /// The private Validate overloads are chosen by argument types, and each forwards to one
        /// dedicated validator. This lets the methods above call Validate with whatever item they
        /// check.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(FunctionCompositionInstanceCollectionDto functionCompositionInstanceCollection, FunctionInstanceCollectionDto functionInstanceCollection)
        {
            // The instances are materialized with ToList and passed as the list the compositions
            // are checked against.
            return FunctionCompositionValidator.Validate(functionCompositionInstanceCollection, functionInstanceCollection.Instances.ToList());
        }

        private static IEnumerable<ProjectValidationIssue> Validate(FunctionInstanceCollectionDto functionInstanceCollection, List<FunctionTemplateDto> functionReferences, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            return FunctionValidator.Validate(functionInstanceCollection, functionReferences, scopedParameter);
        }

        private static IEnumerable<ProjectValidationIssue> Validate(LogicDiagramDto logicDiagram)
        {
            // LogicDiagramValidator returns a result object. Only its ValidationIssues are taken,
            // so any other content of that result is dropped here.
            return LogicDiagramValidator.Validate(logicDiagram).ValidationIssues;
        }

        /// <summary>
        /// Loops over the collections and concatenates the issues of each; an empty input gives an
        /// empty list.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(IEnumerable<ParameterCollectionDto> parameterCollection)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var collection in parameterCollection)
            {
                resultIssues.AddRange(Validate(collection));
            }

            return resultIssues;
        }

        private static IEnumerable<ProjectValidationIssue> Validate(ParameterCollectionDto collection)
        {
            return ParameterValidator.Validate(collection);
        }

        /// <summary>
        /// Uses the same loop for parameter list collections, delegating each one to
        /// ParameterListValidator.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(IEnumerable<ParameterListCollectionDto> parameterListCollection)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var collection in parameterListCollection)
            {
                resultIssues.AddRange(Validate(collection));
            }

            return resultIssues;
        }

        private static IEnumerable<ProjectValidationIssue> Validate(ParameterListCollectionDto collection)
        {
            return ParameterListValidator.Validate(collection);
        }

        /// <summary>
        /// All CMZ collections here share the one scope lookup passed in, so they resolve parameter
        /// ids against the same scope.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(IEnumerable<CmzCollectionDto> collections, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            var resultIssues = new List<ProjectValidationIssue>();
            foreach (var collection in collections)
            {
                resultIssues.AddRange(Validate(collection, scopedParameter));
            }

            return resultIssues;
        }

        private static IEnumerable<ProjectValidationIssue> Validate(CmzCollectionDto collection, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            return CmzValidator.Validate(collection, scopedParameter);
        }

        private static IEnumerable<ProjectValidationIssue> Validate(ZoneCollectionDto collection, ZoneOperandCollectionDto zoneOperandCollectionDto, Dictionary<ParameterId, ParameterDto> scopedParameter, List<ProjectVariableDescription> projectVariables, List<FunctionTemplateDto> functionLiteReferences)
        {
            return ZoneValidator.Validate(collection, zoneOperandCollectionDto, scopedParameter, projectVariables, functionLiteReferences);
        }

        private static IEnumerable<ProjectValidationIssue> Validate(StepCollectionDto collection, ZoneOperandCollectionDto zoneOperandCollectionDto, Dictionary<ParameterId, ParameterDto> scopedParameter)
        {
            return StepValidator.Validate(collection, zoneOperandCollectionDto, scopedParameter);
        }

        /// <summary>
        /// Interlocks are checked against the sequence's own zone collection.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(ZoneInterlockCollectionDto collection, ZoneCollectionDto zoneCollection)
        {
            return MxicValidator.Validate(collection, zoneCollection);
        }

        /// <summary>
        /// Localizations are validated once per project, not per plant.
        /// </summary>
        private static IEnumerable<ProjectValidationIssue> Validate(LocalizationCollectionDto collection)
        {
            return LocalizationValidator.Validate(collection);
        }
    }
}
