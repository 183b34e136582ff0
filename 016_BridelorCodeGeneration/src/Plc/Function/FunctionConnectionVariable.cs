/*
 * Property bag describing one function connection variable: its name, connection point type, POU
 * interface section, data type, derived type name and parsed attribute dictionary. Name can be
 * reassigned later, while the other properties are fixed at creation.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Property;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.Function
{
    public class FunctionConnectionVariable : PropertyBagBase
    {
        /// <summary>
        /// Hands otherBag to the PropertyBagBase constructor so that its properties seed this bag.
        /// </summary>
        public FunctionConnectionVariable(string name, IPropertyBag otherBag) : base(otherBag)
        {
            Name = name;
        }

        public FunctionConnectionVariable(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public FunctionConnectionPointTypeId ConnectionPointType { get; init; }

        public string Description { get; init; } = string.Empty;

        public PouInterfaceType InterfaceType { get; init; }

        public FunctionConnectionDataTypes DataType { get; init; } = FunctionConnectionDataTypes.NONE;

        public string NameDerivedType { get; init; } = string.Empty;

        public Dictionary<string, string> Attributes { get; init; } = [];
    }
}
