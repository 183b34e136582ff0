/*
 * Pairs a variable's display text with the kind of source it comes from and that source's Guid.
 */
using System;

using Bridelor.Project.Model.Types;

namespace GarreZa.Project.Model.ProjectItems
{
    public class VariableDescription
    {
        public string DisplayText { get; set; }

        public VariableSource Source { get; set; }

        public Guid SourceId { get; set; }
    }
}
