/*
 * Holds bookkeeping for one branch while a logic diagram is parsed: parent and own branch ids,
 * first and last step, nesting depth, step order numbers, nested sub-branches, and flags for
 * endless loops and merging back to the parent.
 */
using System.Collections.Generic;
using System;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Build.Parser
{
    internal class LogicDiagramBranchParseInfo
    {
        internal bool EndlessLoopDetected { get; set; }
        internal bool IsMergedBackToParent { get; set; }
        internal int Deep { get; set; }
        internal Guid ParentId { get; set; }
        internal Guid BranchId { get; set; }
        internal LogicDiagramStepParseInfo FirstStep { get; set; }
        internal LogicDiagramStepParseInfo LastStep { get; set; }
        internal LogicDiagramStepId? ComeFromStep { get; set; } = null;
        internal LogicDiagramStepId? BackToStep { get; set; } = null;
        internal Dictionary<LogicDiagramStepId, int> StepOrderNumbers { get; set; }
        internal Dictionary<Guid, LogicDiagramBranchParseInfo> SubBranches { get; set; }
        /// <summary>
        /// Each instance gets a fresh random BranchId and empty lookups, so callers can add entries
        /// without null checks.
        /// </summary>
        public LogicDiagramBranchParseInfo()
        {
            BranchId = Guid.NewGuid();
            StepOrderNumbers = new Dictionary<LogicDiagramStepId, int>();
            SubBranches = new Dictionary<Guid, LogicDiagramBranchParseInfo>();
        }
    }

    


}
