using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Common;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using System.Xml.Linq;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    /// <summary>
    /// Builds a function block method element as raw XML with a BOOL return type, interface blocks
    /// and an ST body.
    /// </summary>
    public class FBMethodBuilder
    {
        private Guid _objectId;
        private string _name;
        private CodeBuilder _codeElement;

        /// <summary>
        /// Gets the name of the Function block method.
        /// </summary>
        public string Name => _name;

        public Guid Id => _objectId;

        /// <summary>
        /// Gets the source code element for the method.
        /// </summary>
        internal CodeBuilder CodeElement => _codeElement;

        /// <summary>
        /// The variable declaration blocks that describe the methods interfaces.
        /// </summary>
        private List<varList> _interfaceItems = new List<varList>();
        /// <summary>
        /// Only these builders feed the XML; _interfaceItems is filled but never read when the XML
        /// is built.
        /// </summary>
        internal List<VariableListBuilder> VariableList
        {
            get; set;
        } = new List<VariableListBuilder>();

        public FBMethodBuilder(string name)
        {
            _name = name;
            _objectId = Guid.NewGuid();
        }

        public static FBMethodBuilder Method(string name)
        {
            return new FBMethodBuilder(name);
        }
        /// <summary>
        /// Sets the object id. The id is required to be unique for the PLCOpenProject. It defaults to a random one.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public FBMethodBuilder SetObjectId(Guid id)
        {
            _objectId = id;
            return this;
        }

        public FBMethodBuilder SetCodeElement(CodeBuilder sourceCodeBuilder)
        {
            _codeElement = sourceCodeBuilder;
            return this;
        }
        /// <summary>
        /// Gets an xml element, that create the entire metod declaration
        /// </summary>
        /// <returns></returns>
        public XElement ToXmlElement()
        {
            return CreateFbMethodXml(_name);
        }
        /// <summary>
        /// Add a Variable Declaration Block
        /// </summary>
        /// <param name="varlistBuilder"></param>
        /// <returns></returns>
        public FBMethodBuilder AddVariables(VariableListBuilder varlistBuilder)
        {
            VariableList.Add(varlistBuilder);
            // The block is converted now, so variables added to the builder later do not reach
            // _interfaceItems but do reach the XML.
            _interfaceItems.Add(varlistBuilder.ToVariableList());
            return this;
        }
        /// <summary>
        /// Gets the xml element names mapped to its declaration blocks. 
        /// Returns the xml names for <see cref="VarlistNames"/> with the given <paramref name="varlist"/>
        /// </summary>
        /// <returns></returns>
        public string ConvertXmlVarsName(VariableListBuilder varlist)
        {
            // LocalConstant has no entry, so such a block makes the method XML throw.
            if (VarlistNames.ContainsKey(varlist.InterfaceType))
            {
                return VarlistNames[varlist.InterfaceType];
            }
            throw new ArgumentException("Variable type not supported");
        }

        private object[] CreateVariableInterfaceXmlElements()
        {
            List<XElement> xelements = new();
            foreach (var item in VariableList)
            {
                string xmlname = this.ConvertXmlVarsName(item);
                // The element is parsed again as XElement so it can be renamed to the interface
                // tag the schema expects.
                XElement xvarlist = XElement.Parse(item.ToXmlElement().OuterXml);
                xvarlist.Name = xmlname;
                xelements.Add(xvarlist);
            }
            return xelements.ToArray();
        }
        private XElement CreateCodeElement()
        {
            // Throws if no code element was set, so SetCodeElement must come before ToXmlElement.
            return XElement.Parse(ShemaElementHelper.ToPlcOpenCodeXml(_codeElement).OuterXml);
        }

        private XElement CreateFbMethodXml(string methodName)
        {
            return new XElement("Method",
                         new XAttribute("name", methodName),
                         new XAttribute("objectId", _objectId.ToString()),
                         new XElement("interface",
                             new XElement("returnType",
                                 new XElement("BOOL")),
                             CreateVariableInterfaceXmlElements()),
                         new XElement("body",
                             new XElement("ST", CreateCodeElement())));
        }

        /// <summary>
        /// Maps each interface kind to the PLCopen element name used inside the method's interface.
        /// </summary>
        static Dictionary<PouInterfaceType, string> VarlistNames = new Dictionary<PouInterfaceType, string>()
        {
             {PouInterfaceType.Input, "inputVars"},
             {PouInterfaceType.InOutput, "inOutVars"},
             {PouInterfaceType.Local, "localVars"},
             {PouInterfaceType.Output, "outputVars"}
        };
    }
}
