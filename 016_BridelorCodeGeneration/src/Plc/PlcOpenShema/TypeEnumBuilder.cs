using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    /// <summary>
    /// Builds an ENUM data type from name and value pairs kept in insertion order.
    /// </summary>
    public class TypeEnumBuilder
    {
        string _name;
        Guid _objectId;
        /// <summary>
        /// Gets the name of the enumeration.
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
        /// Values stay text, so the caller controls the literal written, and duplicate names are
        /// not rejected.
        /// </summary>
        private List<(string name, string value)> _values = new List<(string name, string value)>();

        public TypeEnumBuilder(string name)
        {
            _name = name;
            _objectId = Guid.NewGuid();
        }

        public static TypeEnumBuilder Enum(string name)
        {
            return new TypeEnumBuilder(name);
        }

        /// <summary>
        /// Sets the object id. The id is required to be unique for the PLCOpenProject. It defaults to a random one.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        internal TypeEnumBuilder SetObjectId(Guid id)
        {
            _objectId = id;
            return this;
        }
        /// <summary>
        /// Sets the Studio VERSION e.g. "2025.15.2.64"
        /// </summary>
        /// <param name="studioVersion"></param>
        /// <returns></returns>
        public TypeEnumBuilder SetVersionInfo(Version studioVersion)
        {
            _studioVersion = studioVersion;
            return this;
        }

        public TypeEnumBuilder AddValue(string name, string value)
        {
            _values.Add((name, value));
            return this;
        }

        internal projectTypesDataType ToPlcOpenXml()
        {
            Validate();

            var dataObjectId = ShemaElementHelper.CreateAddDataObjectId(new ObjectId() { Text = _objectId.ToString() });
            List<addDataData> addDatas = new List<addDataData>();
            addDatas.Add(dataObjectId);

            // Enumtype
            dataType enumType = new()
            {
                ItemElementName = ItemChoiceType1.@enum,
                Item = this.ToEnumValues(),
            };
            // A new element is built on each call, so repeated calls give matching output without
            // duplicated addData.
            projectTypesDataType tempType = new projectTypesDataType();
            tempType.baseType = enumType;
            tempType.name = this.Name;
            if (addDatas.Count > 0)
            {
                tempType.addData = addDatas.ToArray();
            }
            return tempType;
        }

        /// <summary>
        /// Creates the enumeration values as name and value pairs.
        /// </summary>
        /// <returns></returns>
        private dataTypeEnum ToEnumValues()
        {
            dataTypeEnumValues valuesObject = new dataTypeEnumValues();
            List<dataTypeEnumValuesValue> listValues = new List<dataTypeEnumValuesValue>();

            // create all values from _values
            foreach (var item in _values)
            {
                var evalue = new dataTypeEnumValuesValue()
                {
                    name = item.name,
                    value = item.value
                };
                listValues.Add(evalue);
            }
            // No values give an empty values array, not a missing element.
            var arrayValues = listValues.ToArray();
            valuesObject.value = arrayValues;
            return new dataTypeEnum() { values = valuesObject };
        }
        private void Validate()
        {
            if (string.IsNullOrEmpty(_studioVersion.ToString()))
            {
                throw new ArgumentException($"{nameof(_studioVersion)} must be set. Call method {nameof(this.SetVersionInfo)}()"
                    );
            }
        }
    }
}
