/*
 * Two property-only containers with no behavior. LogicDiagramGeneralParseInfo carries per-step
 * lookups, start and end steps, step names and validation issues for one diagram.
 * LogicDiagramGraphParseInfo groups branches by Guid, with a root branch and repeater info for
 * each branch.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Validation;
using System;
using System.Collections.Generic;

namespace Bridelor.Project.Build.Parser
{
    internal class LogicDiagramGeneralParseInfo
    {
        public LogicDiagramId DiagramId { get; internal set; }
        public List<ProjectValidationIssue> Issues { get; internal set; }
        public List<LogicDiagramStepId> StartSteps { get; internal set; }
        public List<LogicDiagramStepId> EndSteps { get; internal set; }
        /// <summary>
        /// StepsLookup can be set only during initialization, while the other properties may be
        /// reassigned later by code in the same assembly.
        /// </summary>
        public Dictionary<LogicDiagramStepId, LogicDiagramStepDto> StepsLookup { get; init; }
        public HashSet<string> StepNames { get; internal set; }
        public bool IsValid { get; internal set; }
        public Dictionary<LogicDiagramStepId, LogicDiagramStepParseInfo> StepParseInfos { get; internal set; }
    }

    internal class LogicDiagramGraphParseInfo
    {
        public Dictionary<Guid, LogicDiagramBranchParseInfo> BranchLookup { get; set; }
        public LogicDiagramBranchParseInfo RootBranch { get; internal set; }
        public Guid RootBranchId { get; internal set; }
        public Dictionary<Guid, List<LogicDiagramStepRepeaterParserInfo>> RepeaterParseInfoPerBranch { get; internal set; }
    }
}
