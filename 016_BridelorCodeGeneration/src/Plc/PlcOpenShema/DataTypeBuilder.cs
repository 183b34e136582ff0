using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    /// <summary>
    /// Builds a STRUCT data type whose members come from VariableList.
    /// </summary>
    public class DataTypeBuilder
    {
        readonly projectTypesDataType _struct;
        string _name;
        Guid _objectId;

        /// <summary>
        /// Gets the name of the data type.
        /// </summary>

        public string Name => _name;
        /// <summary>
        /// The global unique id. Pass this to Folder.AddObject()
        /// </summary>
        public Guid Id => _objectId;

        /// <summary>
        /// Default studio version if not set. Can be set by <see cref="SetVersionInfo(Version)"/>
        /// </summary>
        private Version _studioVersion = Version.Parse("0.0.0");

        /// <summary>
        /// Every call to ToPlcOpenXml adds another object-id entry, so calling it twice writes the
        /// id twice.
        /// </summary>
        private List<addDataData> _pouAddData = new List<addDataData>();

        public VariableListBuilder VariableList { get; set; } = VariableListBuilder.New();

        public DataTypeBuilder(string name)
        {
            _name = name;
            _objectId = Guid.NewGuid();
            _struct = new projectTypesDataType();
            // The name is copied into the XML element once here; later changes to _name do not
            // reach it.
            _struct.name = _name;
        }

        public static DataTypeBuilder Struct(string name)
        {
            return new DataTypeBuilder(name);
        }
        /// <summary>
        /// Sets the object id. The id is required to be unique for the PLCOpenProject. It defaults to a random one.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal DataTypeBuilder SetObjectId(Guid id)
        {
            _objectId = id;
            return this;
        }
        /// <summary>
        /// Sets the Studio VERSION e.g. "2025.15.2.64"
        /// </summary>
        /// <param name="studioVersion"></param>
        /// <returns></returns>
        public DataTypeBuilder SetVersionInfo(Version studioVersion)
        {
            _studioVersion = studioVersion;
            return this;
        }

        public void AddVariableDeclaration(VariableListBuilder variableListBuilder)
        {
            // Copies the other builder's variables as a snapshot; later additions to it are not
            // seen here.
            VariableList.AddVariables(variableListBuilder.Build());
        }


        internal projectTypesDataType ToPlcOpenXml()
        {
            Validate();
            addDataData dataObjectId = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = _objectId.ToString() });
            _pouAddData.Add(dataObjectId);

            // Members go out as a plain list carrying their own object id and version header.
            varListPlain varVisu = VariableList.ToVarListPlain(_studioVersion);

            // Struct
            dataType structType = new()
            {
                ItemElementName = ItemChoiceType1.@struct,
                Item = varVisu,
            };

            // The same _struct instance is changed and returned on every call.
            _struct.baseType = structType;

            if (_pouAddData.Count > 0)
            {
                _struct.addData = _pouAddData.ToArray();
            }
            return _struct;
        }

        internal FolderObject GetFolderObject()
        {
            return new FolderObject()
            {
                Name = _struct.name,
                ObjectId = _objectId.ToString()
            };
        }

        private void Validate()
        {
            // Version.ToString is never empty for a parsed version, so the default "0.0.0" passes
            // this check.
            if (string.IsNullOrEmpty(_studioVersion.ToString()))
            {
                throw new ArgumentException($"{nameof(_studioVersion)} must be set. Call method {nameof(this.SetVersionInfo)}()"
                    );
            }
        }
    }
}
