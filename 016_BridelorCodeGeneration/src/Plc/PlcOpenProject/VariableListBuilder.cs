/*
 * Collects VarInfo entries through chained setters and renders that one collection into several
 * PLC Open shapes: interface variable blocks chosen by interface type, named and plain varLists
 * carrying attribute and object-id addData, globalVars blocks, an XML element, and plain source
 * text. Every output is rebuilt from _varInfos on each call, so variables added after one
 * conversion appear in the next. The Guid is fixed at construction, so every varList produced by
 * one builder carries the same object id. The constant flag only matters to the globalVars output;
 * the interface-type block uses _interfaceType instead.
 */
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using System.Text;
using System.Xml;

namespace Bridelor.CodeGeneration.Plc.PlcOpenProject
{
    public class VariableListBuilder : IPlcVariableCollection
    {
        private Guid _id;
        private bool _isConstantSet;
        private string _name;
        /// <summary>
        /// Insertion order is kept, and ToPlainVariables, ToCodeAsText and Build all follow it.
        /// </summary>
        private List<VarInfo> _varInfos = new List<VarInfo>();
        /// <summary>
        /// Defaults to Local, so ToVariableList yields a local-vars block unless another type is
        /// set.
        /// </summary>
        private PouInterfaceType _interfaceType = PouInterfaceType.Local;
        /// <summary>
        /// Read by ToVarList for its persistent flag and by ToGlobalVars, where it takes precedence
        /// over the constant flag.
        /// </summary>
        private bool _isPersistent;

        public List<VarInfo> VariableInfos => _varInfos;

        public Guid Id => _id;

        private VariableListBuilder()
        {
            // Created once per builder; ToVarList and ToVarListPlain both write it as the object
            // id, so repeated conversions produce the same id.
            _id = Guid.NewGuid();
        }

        public static VariableListBuilder New()
        {
            return new VariableListBuilder();
        }

        public static VariableListBuilder New(string name)
        {
            var listBuilder = new VariableListBuilder();
            listBuilder.SetName(name);
            return listBuilder;
        }

        public VariableListBuilder AddVariable(VarInfo varInfo)
        {
            _varInfos.Add(varInfo);
            return this;
        }

        public VariableListBuilder AddVariables(IEnumerable<VarInfo> varInfos)
        {
            _varInfos.AddRange(varInfos);
            return this;
        }

        public VariableListBuilder SetIsConstant()
        {
            _isConstantSet = true;
            return this;
        }

        public PouInterfaceType InterfaceType => _interfaceType;

        public VariableListBuilder SetInterfaceType(PouInterfaceType pouInterfaceType)
        {
            _interfaceType = pouInterfaceType;
            return this;
        }


        public string Name => _name;

        public VariableListBuilder SetName(string name)
        {
            _name = name;
            return this;
        }

        public VariableListBuilder SetPersistent(bool isPersistent)
        {
            _isPersistent = isPersistent;
            return this;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes a caller makes to it alter this
        /// builder's later outputs.
        /// </summary>
        public List<VarInfo> ToVarInfoList()
        {
            return _varInfos;
        }
        /// <summary>
        /// Unlike ToVarInfoList, this copies into a new array, so later additions to the builder do
        /// not show up in an already returned result.
        /// </summary>
        public IEnumerable<VarInfo> Build()
        {
            return _varInfos.ToArray();
        }

        public static projectTypesPouInterfaceLocalVars EmptyVarList()
        {
            return new projectTypesPouInterfaceLocalVars();
        }

        public varList ToVariableList()
        {
            // Fallback element: any interface type not matched by the branches below keeps this
            // plain local-vars block.
            varList varElement = new projectTypesPouInterfaceLocalVars();

            if (_interfaceType == PouInterfaceType.Local)
            {
                varElement = new projectTypesPouInterfaceLocalVars();
            }
            else if (_interfaceType == PouInterfaceType.LocalConstant)
            {
                varElement = new projectTypesPouInterfaceLocalVars();
                // LocalConstant shares the local-vars element and differs only by the constant
                // flag.
                varElement.constant = true;
            }

            else if (_interfaceType == PouInterfaceType.Input)
            {
                varElement = new projectTypesPouInterfaceInputVars();
            }
            else if (_interfaceType == PouInterfaceType.Output)
            {
                varElement = new projectTypesPouInterfaceOutputVars();
            }
            else if (_interfaceType == PouInterfaceType.InOutput)
            {
                varElement = new projectTypesPouInterfaceInOutVars();
            }
            // The variables are filled in after the branch so every element type receives the same
            // list.
            varElement.variable = ToPlainVariables();

            return varElement;
        }

        /// <summary>
        /// Gets all variables as plain PLC Open variable elements.
        /// </summary>
        /// <returns></returns>
        public varListPlainVariable[] ToPlainVariables()
        {
            List<varListPlainVariable> variables = new();
            foreach (var item in _varInfos)
            {
                variables.Add(item.ToPlcOpenCodeXml());
            }

            return variables.ToArray();
        }

        public XmlElement ToXmlElement()
        {
            // Serializes the interface-type block from ToVariableList, not the named varList from
            // ToVarList.
            return ShemaElementHelper.SerializeToXmlElement(this.ToVariableList());
        }

        varList IPlcVariableCollection.ToVarList(CodeGenSettings settings)
        {
            // Interface path: takes the access attribute and version from the settings and
            // delegates to the public overload.
            return ToVarList(settings.PlcAccessAttribute, settings.VersionGarreZa);
        }
        /// <summary>
        /// Generates a VarList for a PLC Openxml model declaration
        /// </summary>
        /// <param name="accessAttribute"></param>
        /// <returns></returns>
        public varList ToVarList(PlcAccessAttribute accessAttribute, Version version)
        {
            // The addData array has exactly two slots: index 0 holds the implementation attributes
            // (qualified-only plus the symbol access from accessAttribute), index 1 the object id
            // taken from Id.
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnlyAndSymbol(accessAttribute);
            varList varList = new varList()
            {
                variable = this.ToPlainVariables(),
                persistent = _isPersistent,
                name = _name,
                addData = new addDataData[2]
            };
            varList.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            varList.addData[1] = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = Id.ToString() });

            // The version is recorded as a header in the list's documentation element.
            var documentation = ShemaElementHelper.GetVersionHeaderElement(version);
            varList.documentation = documentation;

            return varList;
        }

        public varListPlain ToVarListPlain(System.Version versionGarreZa)
        {
            // Plain lists always use PlcAccessAttribute.None and carry no name or persistent flag,
            // unlike ToVarList.
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnlyAndSymbol(PlcAccessAttribute.None);
            varListPlain varList = new varListPlain()
            {
                variable = this.ToPlainVariables(),
                addData = new addDataData[2]
            };
            varList.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            varList.addData[1] = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = Id.ToString() });

            var documentation = ShemaElementHelper.GetVersionHeaderElement(versionGarreZa);
            varList.documentation = documentation;

            return varList;

        }

        public globalVars ToGlobalVarsConstant()
        {
            // Constant global lists use qualified-only attributes without a symbol access
            // attribute, so settings.PlcAccessAttribute has no effect on them.
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnly();
            globalVars globalVars = ToGlobalVarsWithoutAddData();
            globalVars.constant = true;
            globalVars.addData = new addDataData[1];
            globalVars.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            return globalVars;
        }

        public globalVars ToGlobalVarsPersistent()
        {
            // Same attribute choice as the constant variant: the configured access attribute is
            // not applied to persistent globals.
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnly();
            globalVars globalVars = ToGlobalVarsWithoutAddData();
            globalVars.persistent = true;
            globalVars.addData = new addDataData[1];
            globalVars.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            return globalVars;
        }

        internal globalVars ToGlobalVars(CodeGenSettings settings)
        {
            // Persistence is checked first: a builder with both flags set yields a persistent
            // block whose constant flag stays unset.
            if (_isPersistent)
            {
                return ToGlobalVarsPersistent();
            }
            else if (_isConstantSet)
            {
                return ToGlobalVarsConstant();
            }

            // Only this ordinary path applies the access attribute from the settings.
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnlyAndSymbol(settings.PlcAccessAttribute);
            globalVars globalVars = ToGlobalVarsWithoutAddData();
            globalVars.addData = new addDataData[1];
            globalVars.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            return globalVars;
        }

        /// <summary>
        /// Shared base for the three globalVars variants; each caller then attaches its own single
        /// addData entry.
        /// </summary>
        private globalVars ToGlobalVarsWithoutAddData()
        {
            return new globalVars()
            {
                variable = ToPlainVariables(),
                name = _name
            };
        }

        public string ToCodeAsText()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Each variable's text is followed by a line break, so two variables give two lines
            // with a trailing newline and an empty list gives an empty string.
            foreach (VarInfo varInfo in _varInfos)
            {
                stringBuilder.Append(varInfo.ToCodeAsText());
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
    }
}
