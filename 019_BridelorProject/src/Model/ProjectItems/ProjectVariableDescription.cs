/*
 * Pairs a variable's display text and name with the kind and id of its source.
 */
using Bridelor.Project.Model.Types;
using System;

namespace Bridelor.Project.Model.ProjectItems
{
    public class ProjectVariableDescription
    {
        public string? DisplayText { get; set; }
        public string? VariableName { get; set; }
        public VariableSource Source { get; set; }

        public Guid SourceId { get; set; }
    }
}
