/*
 * Holds input and output variables keyed by ZoneId and flattens them into one list, with inputs
 * first.
 */
using Bridelor.Project.Model.Ids;
using System.Collections.Generic;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    internal class VariableSetZonesIO
    {

        public VariableSetZonesIO()
        {
            Inputs = new Dictionary<ZoneId, VarInfo>();
            Outputs = new Dictionary<ZoneId, VarInfo>();
        }

        /// <summary>
        /// Keeps the passed dictionaries by reference, so later changes to them show here.
        /// </summary>
        public VariableSetZonesIO(Dictionary<ZoneId, VarInfo> inputs, Dictionary<ZoneId, VarInfo> outputs)
        {
            Inputs = inputs;
            Outputs = outputs;
        }

        internal Dictionary<ZoneId, VarInfo> Inputs { get; set; }
        internal Dictionary<ZoneId, VarInfo> Outputs { get; set; }

        /// <summary>
        /// Returns a new list on each call; order within inputs and within outputs follows
        /// dictionary enumeration.
        /// </summary>
        internal List<VarInfo> GetVariables()
        {
            List<VarInfo> list = new List<VarInfo>();
            list.AddRange(Inputs.Values);
            list.AddRange(Outputs.Values);
            return list;
        }
    }
}
