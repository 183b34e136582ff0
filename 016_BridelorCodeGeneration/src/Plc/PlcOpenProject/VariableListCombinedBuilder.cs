/*
 * Merges several VariableListBuilder parts into one varList: the variables of all parts are
 * concatenated into a single list, while each part is also rendered as its own globalVars block
 * and embedded in the addData, so per-part constant and persistent settings are kept. SetParts
 * must be called with at least two parts before ToVarList or ToCodeAsText, which check this
 * through Verify. The Guid created in the constructor becomes the object id of the combined list.
 */
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using System.Text;

namespace Bridelor.CodeGeneration.Plc.PlcOpenProject
{
    internal class VariableListCombinedBuilder : IPlcVariableCollection
    {
        private Guid _vlId;
        private bool _nameSet;
        private string _name;
        private bool _HeaderSet;
        private bool _partsSet;
        private VariableListBuilder[] _parts;

        public Guid Id => _vlId;

        private VariableListCombinedBuilder()
        {
            _vlId = Guid.NewGuid();
        }

        public static VariableListCombinedBuilder New()
        {
            return new VariableListCombinedBuilder();
        }

        public static VariableListCombinedBuilder New(string name)
        {
            var listBuilder = new VariableListCombinedBuilder();
            listBuilder.SetName(name);
            return listBuilder;
        }

        public string Name => _name;

        public VariableListCombinedBuilder SetName(string name)
        {
            _name = name;
            _nameSet = true;
            return this;
        }

        public VariableListCombinedBuilder SetHeader(int assignValue)
        {
            _HeaderSet = true;
            return this;
        }

        public VariableListCombinedBuilder SetParts(params VariableListBuilder[] parts)
        {
            ArgumentNullException.ThrowIfNull(parts, nameof(parts));
            // Zero or one part is rejected with InvalidOperationException; a null array throws
            // ArgumentNullException before that.
            if (parts.Count() <= 1)
            {
                throw new InvalidOperationException($"Cannot execute {nameof(ToVarList)}. Call {nameof(SetParts)} first.");
            }
            _parts = parts;
            _partsSet = true;
            return this;
        }

        public varList ToVarList(CodeGenSettings settings)
        {
            this.Verify();
            List<varListPlainVariable> variables = new();
            globalVars[] globalVars = new globalVars[_parts.Length];
            // Parts are walked in the order passed to SetParts, so the variables of the first part
            // lead the merged list.
            for (int i = 0; i < _parts.Length; i++)
            {
                variables.AddRange(_parts[i].ToPlainVariables());
                // Each part decides its own block through ToGlobalVars: persistent, constant, or
                // plain with the access attribute from the settings.
                globalVars[i] = _parts[i].ToGlobalVars(settings);
            }
            if (globalVars.Length > 0)
            {
                var documentation = ShemaElementHelper.GetVersionHeaderElement(settings.VersionGarreZa);
                // The version header is attached only to the first part's block.
                globalVars[0].documentation = documentation;
            }

            varList varList = new varList()
            {
                variable = variables.ToArray(),
                persistent = true,
                retain = false,
                name = _name,
            };
            var attributes = PlcOpenAttributeHelper.GetAttributesArrayQualifiedOnlyAndSymbol(settings.PlcAccessAttribute);
            // Three addData slots in fixed order: implementation attributes, the per-part
            // globalVars blocks, then the object id.
            varList.addData = new addDataData[3];
            varList.addData[0] = ShemaElementHelper.CreateAddDataImplementation(attributes);
            varList.addData[1] = ShemaElementHelper.CreateAddDataMixedAttributeVars(globalVars);
            varList.addData[2] = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = Id.ToString() });
            return varList;
        }

        public List<VarInfo> ToVarInfoList()
        {
            var model = new List<VarInfo>();
            // This path does not call Verify, so SetParts must already have run before it is used.
            foreach (var item in _parts)
            {
                model.AddRange(item.ToVarInfoList());
            }
            return model;
        }
        /// <summary>
        /// Checks of the current object is valid.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        private void Verify()
        {
            if (_partsSet == false)
            {
                throw new InvalidOperationException($"Cannot execute {nameof(ToVarList)}. Call {nameof(SetParts)} first.");
            }
        }
        /// <summary>
        /// Gets the source code representation of all <see cref="VarInfo"/> items as plain text.
        /// </summary>
        public string ToCodeAsText()
        {
            this.Verify();
            List<VarInfo> varInfos = new();
            for (int i = 0; i < _parts.Length; i++)
            {
                // Produces the same text as the parts' own ToCodeAsText joined in order: a part
                // with two variables followed by one with three gives five lines.
                varInfos.AddRange(_parts[i].Build());
            }
            StringBuilder stringBuilder = new StringBuilder();

            foreach (VarInfo varInfo in varInfos)
            {
                stringBuilder.Append(varInfo.ToCodeAsText());
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }
    }
}
