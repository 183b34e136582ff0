/*
 * Holds the step ids around one decision: the decision step, the first and last step of each path,
 * and the merge step. IsValid starts true, and only this assembly can set the properties.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Build.Parser
{
    public class LogicDiagramDecisionInfo
    {
        public bool IsValid { get; internal set; } = true;
        public StepId StepIdDecision { get; internal set; }
        public StepId StepIdPath1 { get; internal set; }
        public StepId StepIdPath2 { get; internal set; }
        public StepId StepIdLastPath1 { get; internal set; }
        public StepId StepIdLastPath2 { get; internal set; }
        public StepId StepIdMergeStep { get; internal set; }
    }
}
