/*
 * Builds PLCopen XML model objects for PLC variable declarations and attribute lists during code
 * generation. Type names, given as text or as the library's simple-type enum, are mapped to the
 * element-choice enum. Each variable builder fills a varListPlainVariable with a name and a type:
 * elementary, derived by name, or a one-dimensional array. It can also add an address, an initial
 * value as invariant-culture text, and an XHTML documentation element. The attribute helpers build
 * fixed name/value pairs and wrap them in an Attributes container; they use an OPC UA attribute
 * instead of a symbol-access attribute when the target is the OPC UA variant. The only shared
 * state is the set of elementary kinds, which nothing here modifies.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Calsavex.PlcOpen.Definition;
using PlcOpenModelExtension = Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.Project.Model.Types;
using System;
using System.Globalization;
using Calsavex.Logging;

namespace Bridelor.CodeGeneration.Plc.Old
{
    /// <summary>
    /// Denne klasse indeholder hjælpemetoder til at generere Bridelor PLC kode.
    /// </summary>
    public static class BridelorPlcCodeGeneratorHelper
    {
        /// <summary>
        /// Holds the nineteen elementary kinds that GetVarListPlainVariableArray writes directly as
        /// an array base type. Any other kind, STRING included, is written there as a derived type
        /// named after the enum member. The set matches, name for name, the text list compared in
        /// CheckIfTypeIsDerived.
        /// </summary>
        static HashSet<ItemChoiceType1> BasicItemTypes = new HashSet<ItemChoiceType1> { ItemChoiceType1.BOOL, ItemChoiceType1.BYTE, ItemChoiceType1.DATE, ItemChoiceType1.DINT, ItemChoiceType1.DT, ItemChoiceType1.DWORD, ItemChoiceType1.INT, ItemChoiceType1.LINT, ItemChoiceType1.LREAL, ItemChoiceType1.LWORD, ItemChoiceType1.REAL, ItemChoiceType1.SINT, ItemChoiceType1.TIME, ItemChoiceType1.TOD, ItemChoiceType1.UDINT, ItemChoiceType1.UINT, ItemChoiceType1.ULINT, ItemChoiceType1.USINT, ItemChoiceType1.WORD };

        /// <summary>
        /// Returns false only for an exact, case-sensitive match with one of the nineteen
        /// elementary names. Any other text, such as "STRING", "bool" or a user type name, returns
        /// true. A null argument matches none of the comparisons and also returns true.
        /// </summary>
        internal static bool CheckIfTypeIsDerived(string datatype)
        {
            if (datatype == "BOOL" || datatype == "BYTE" || datatype == "DATE" || datatype == "DINT" || datatype == "DT" || datatype == "DWORD" || datatype == "INT" || datatype == "LINT" || datatype == "LREAL" || datatype == "LWORD" || datatype == "REAL" || datatype == "SINT" || datatype == "TIME" || datatype == "TOD" || datatype == "UDINT" || datatype == "UINT" || datatype == "ULINT" || datatype == "USINT" || datatype == "WORD")
            {
                return false;
            }
            return true;
        }

        public static ItemChoiceType1 GetBasicItemDataType(string datatype)
        {
            // Maps the elementary names to enum members, case-sensitively. Text outside these
            // nineteen cases, including "STRING" and lower-case spellings, falls to the default
            // branch.
            switch (datatype)
            {
                case "BOOL":
                    return ItemChoiceType1.BOOL;
                case "BYTE":
                    return ItemChoiceType1.BYTE;
                case "DATE":
                    return ItemChoiceType1.DATE;
                case "DINT":
                    return ItemChoiceType1.DINT;
                case "DT":
                    return ItemChoiceType1.DT;
                case "DWORD":
                    return ItemChoiceType1.DWORD;
                case "INT":
                    return ItemChoiceType1.INT;
                case "LINT":
                    return ItemChoiceType1.LINT;
                case "LREAL":
                    return ItemChoiceType1.LREAL;
                case "LWORD":
                    return ItemChoiceType1.LWORD;
                case "REAL":
                    return ItemChoiceType1.REAL;
                case "SINT":
                    return ItemChoiceType1.SINT;
                case "TIME":
                    return ItemChoiceType1.TIME;
                case "TOD":
                    return ItemChoiceType1.TOD;
                case "UDINT":
                    return ItemChoiceType1.UDINT;
                case "UINT":
                    return ItemChoiceType1.UINT;
                case "ULINT":
                    return ItemChoiceType1.ULINT;
                case "USINT":
                    return ItemChoiceType1.USINT;
                case "WORD":
                    return ItemChoiceType1.WORD;
                default:
                    // Returns the enum's zero value, so a caller cannot tell an unknown name from
                    // whichever member has that value.
                    return default;
            }
        }

        /// <summary>
        /// Maps the library's simple-type enum to the element-choice enum. Unlike the string
        /// overload, STRING is mapped here, while no case handles DATE, DT, TOD or LWORD.
        /// </summary>
        internal static ItemChoiceType1 GetBasicItemDataType(Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes datatype)
        {
            switch (datatype)
            {
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BYTE:
                    return ItemChoiceType1.BYTE;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.INT:
                    return ItemChoiceType1.INT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.DINT:
                    return ItemChoiceType1.DINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.REAL:
                    return ItemChoiceType1.REAL;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.LREAL:
                    return ItemChoiceType1.LREAL;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.SINT:
                    return ItemChoiceType1.SINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.USINT:
                    return ItemChoiceType1.USINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.UINT:
                    return ItemChoiceType1.UINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.UDINT:
                    return ItemChoiceType1.UDINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.LINT:
                    return ItemChoiceType1.LINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.ULINT:
                    return ItemChoiceType1.ULINT;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.TIME:
                    return ItemChoiceType1.TIME;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.STRING:
                    return ItemChoiceType1.STRING;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.BOOL:
                    return ItemChoiceType1.BOOL;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.WORD:
                    return ItemChoiceType1.WORD;
                case Calsavex.PlcOpen.Types.PlcOpenSimpleDataTypes.DWORD:
                    return ItemChoiceType1.DWORD;
                default:
                    // A simple type without a case yields the element-choice enum's zero value, as
                    // the string overload does.
                    return default;
            }
        }

        /// <summary>
        /// Builds a variable with a name and a non-array type whose kind is the given enum value.
        /// The type's content comes from GetDataTypeItem, so a STRING gets a length and other kinds
        /// get an empty placeholder. No address, initial value or documentation is set.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            return varListPlainVariable;
        }

        /// <summary>
        /// Adds a documentation element to the two-argument form. A string third argument binds
        /// here rather than to the object initial-value overload, because string is the more
        /// specific parameter type; cast the argument to object to set an initial value instead.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Supplies the content object for an element kind: STRING gets a fixed length of "80" and
        /// every other kind gets a bare object as a placeholder. The length applies only where this
        /// method is called; the array builders that set Item to a new object directly never attach
        /// it.
        /// </summary>
        private static object GetDataTypeItem(ItemChoiceType1 dataType)
        {
            if (dataType == ItemChoiceType1.STRING)
            {
                return new dataTypeString()
                {
                    length = "80"
                };
            }
            return new object();
        }

        /// <summary>
        /// The address text is stored exactly as given, with no format check. With two string
        /// arguments after the type, this overload is chosen over the initial-value one, so the
        /// argument order is Comment, then Address.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType, string Comment, string Address)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            varListPlainVariable.address = Address;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// When withAddress is true the variable gets "%I*", the IEC 61131-3 form for an input-area
        /// location whose exact position is left open. When withAddress is false the address stays
        /// unset rather than empty.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableWithInputAddress(string Name, ItemChoiceType1 dataType, string Comment, bool withAddress)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            if (withAddress)
                varListPlainVariable.address = "%I*";

            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-type form of the input-address builder. The type is written as a reference to
        /// the named type instead of being mapped through the enum. An initial value is always set,
        /// so InitialValue must not be null.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableWithInputAddress(string Name, string deriveType, object InitialValue, string Comment, bool withAddress)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            if (withAddress)
                varListPlainVariable.address = "%I*";

            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.derived;
            itemType.Item = new dataTypeDerived()
            {
                name = deriveType
            };
            varListPlainVariable.type = itemType;
            value value = new value();
            valueSimpleValue simpleValue = new valueSimpleValue();
            // InitialValue is turned into text with ToString, so a null value throws, and numbers
            // use the invariant culture's formatting. For example, 1.5 becomes "1.5".
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value.Item = simpleValue;
            varListPlainVariable.initialValue = value;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Output counterpart of the input-address builder: "%Q*" marks an output-area location and
        /// is set only when WithAddress is true. Documentation is added on every call.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableWithOutputAddress(string Name, ItemChoiceType1 dataType, string comment, bool WithAddress)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            if (WithAddress)
                varListPlainVariable.address = "%Q*";

            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            CreateCommentElement(comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Wraps the comment text in an element named xhtml in the XHTML namespace and stores it as
        /// the variable's documentation, replacing any earlier value. Each call creates its own
        /// XmlDocument, which becomes the element's owner. InnerText stores the text as a text
        /// node, so characters such as &lt; are escaped on output rather than read as markup.
        /// </summary>
        internal static void CreateCommentElement(string comment, varListPlainVariable var)
        {
            var xmlDocument = new XmlDocument();
            var xmlElementComment = xmlDocument.CreateElement("xhtml", "http://www.w3.org/1999/xhtml");
            xmlElementComment.InnerText = comment;
            var.documentation = xmlElementComment;
        }

        /// <summary>
        /// Element-kind form with an initial value but no documentation. Values that implement
        /// IFormattable are written with the invariant culture, so 2.5 gives "2.5" on any machine.
        /// A bool goes through ToString and gives "True" or "False" with a capital letter. A null
        /// value throws before the variable is returned.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType, object InitialValue)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            value value = new value();
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value.Item = simpleValue;
            varListPlainVariable.initialValue = value;
            return varListPlainVariable;
        }

        /// <summary>
        /// Combines the initial value of the previous overload with a documentation element. The
        /// value is converted before the comment is added, so a null value throws and no comment is
        /// created.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType, object InitialValue, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = dataType;
            itemType.Item = GetDataTypeItem(dataType);
            varListPlainVariable.type = itemType;
            value value = new value();
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value.Item = simpleValue;
            varListPlainVariable.initialValue = value;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Types the variable by name reference only. deriveType is written as given and is not
        /// checked against the elementary names, so passing "INT" yields a derived reference named
        /// INT rather than the elementary kind.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string deriveType)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.derived;
            itemType.Item = new dataTypeDerived()
            {
                name = deriveType
            };
            varListPlainVariable.type = itemType;
            return varListPlainVariable;
        }

        /// <summary>
        /// Builds an array variable from an existing array type description, with a new outer type
        /// and a new base-type wrapper. Changing the returned base type's kind therefore leaves the
        /// source unchanged. A null typeArray or a null base type throws before anything is built.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, dataTypeArray typeArray)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataType baseType = new dataType();
            baseType.ItemElementName = typeArray.baseType.ItemElementName;
            // The element kind and Item of the base type are copied, so a derived name or string
            // length on the source base type is kept. The Item and the dimension array are shared
            // with the source object, not copied.
            baseType.Item = typeArray.baseType.Item ?? new object();
            itemType.Item = new dataTypeArray
            {
                baseType = baseType,
                dimension = typeArray.dimension
            };
            varListPlainVariable.type = itemType;
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-type variable with documentation. A string third argument binds here rather than
        /// to the object initial-value overload below, so a textual initial value needs a cast to
        /// object.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string deriveType, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.derived;
            itemType.Item = new dataTypeDerived()
            {
                name = deriveType
            };
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-type variable with an initial value and no documentation. The value is converted
        /// to text the same way as in the element-kind overloads.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string deriveType, object InitialValue)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.derived;
            itemType.Item = new dataTypeDerived()
            {
                name = deriveType
            };
            varListPlainVariable.type = itemType;
            value value = new value();
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value.Item = simpleValue;
            varListPlainVariable.initialValue = value;
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived type, initial value and documentation together. InitialValue is converted before
        /// the comment is created, so a null value fails before any documentation exists.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string deriveType, object InitialValue, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.derived;
            itemType.Item = new dataTypeDerived()
            {
                name = deriveType
            };
            varListPlainVariable.type = itemType;
            value value = new value();
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value.Item = simpleValue;
            varListPlainVariable.initialValue = value;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Builds a one-dimensional array whose bounds are written as text. An elementary kind
        /// becomes the base type directly, with an empty placeholder item. Any other kind becomes a
        /// derived reference named after the enum member, so STRING is written as a derived type
        /// named "STRING" with no length. For example, REAL with 0 and 9 gives a ten-element REAL
        /// array with bounds "0" and "9".
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableArray(string Name, ItemChoiceType1 dataType, int lowerLimit, int upperLimit)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            if (!BasicItemTypes.Contains(dataType))
            {
                arrayType.baseType = new Calsavex.PlcOpen.Definition.dataType() { ItemElementName = ItemChoiceType1.derived, Item = new dataTypeDerived() { name = dataType.ToString() } };
            }
            else
            {
                arrayType.baseType = new Calsavex.PlcOpen.Definition.dataType() { ItemElementName = dataType, Item = new object() };
            }

            // The bounds are not compared with each other, so a lower limit above the upper one is
            // written as given. Only one dimension is ever produced.
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-name counterpart of the array builder. The base type is always a reference to
        /// deriveType, so an elementary name passed as text is also written as a derived reference.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string deriveType, int lowerLimit, int upperLimit)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            arrayType.baseType = new dataType() { ItemElementName = ItemChoiceType1.derived, Item = new dataTypeDerived() { name = deriveType } };
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            return varListPlainVariable;
        }

        /// <summary>
        /// Array with a single initial value. The base type always uses the given kind directly
        /// with a placeholder item, unlike GetVarListPlainVariableArray, so a non-elementary kind
        /// is not turned into a derived reference. The value is stored as one simple value for the
        /// whole array; for example, 0 gives "0".
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableWithInitalValue(string Name, ItemChoiceType1 dataType, int lowerLimit, int upperLimit, object InitialValue)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            arrayType.baseType = new Calsavex.PlcOpen.Definition.dataType() { ItemElementName = dataType, Item = new object() };
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value value = new value { Item = simpleValue };
            varListPlainVariable.initialValue = value;
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-name array with one simple initial value. A null InitialValue throws after the
        /// type has been built but before anything is returned.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariableWithInitalValue(string Name, string deriveType, int lowerLimit, int upperLimit, object InitialValue)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            arrayType.baseType = new dataType() { ItemElementName = ItemChoiceType1.derived, Item = new dataTypeDerived() { name = deriveType } };
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            valueSimpleValue simpleValue = new valueSimpleValue();
            simpleValue.value = InitialValue is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : InitialValue.ToString();
            value value = new value { Item = simpleValue };
            varListPlainVariable.initialValue = value;
            return varListPlainVariable;
        }

        /// <summary>
        /// Element-kind array with documentation. Like the initial-value array overload, it puts
        /// the kind straight into the base type and never attaches a string length.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, ItemChoiceType1 dataType, int lowerLimit, int upperLimit, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            Calsavex.PlcOpen.Definition.dataType itemType = new Calsavex.PlcOpen.Definition.dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            arrayType.baseType = new Calsavex.PlcOpen.Definition.dataType() { ItemElementName = dataType, Item = new object() };
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Derived-name array with documentation. The bounds follow the same unchecked,
        /// one-dimensional format as the other array builders.
        /// </summary>
        internal static varListPlainVariable GetVarListPlainVariable(string Name, string derivedType, int lowerLimit, int upperLimit, string Comment)
        {
            varListPlainVariable varListPlainVariable = new varListPlainVariable();
            varListPlainVariable.name = Name;
            dataType itemType = new dataType();
            itemType.ItemElementName = ItemChoiceType1.array;
            dataTypeArray arrayType = new dataTypeArray();
            arrayType.baseType = new dataType() { ItemElementName = ItemChoiceType1.derived, Item = new dataTypeDerived() { name = derivedType } };
            arrayType.dimension = new rangeSigned[] { new rangeSigned { lower = lowerLimit.ToString(), upper = upperLimit.ToString() } };
            itemType.Item = arrayType;
            varListPlainVariable.type = itemType;
            CreateCommentElement(Comment, varListPlainVariable);
            return varListPlainVariable;
        }

        /// <summary>
        /// Serializes an object with XmlSerializer into a fresh XmlDocument and returns that
        /// document's root element. The element stays owned by that document, so inserting it into
        /// another XmlDocument requires importing it first.
        /// </summary>
        internal static XmlElement SerializeToXmlElement(object o)
        {
            var doc = new XmlDocument();
            // The writer returned by AppendChild adds the written nodes to the document when it is
            // closed. That is why DocumentElement is read only after the using block has disposed
            // the writer.
            using (XmlWriter writer = doc.CreateNavigator().AppendChild())
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd declarations to the root element.
                ns.Add(string.Empty, string.Empty);
                // A null argument throws at GetType. The runtime type, not the declared type,
                // decides the root element name and the serialized members.
                new XmlSerializer(o.GetType()).Serialize(writer, o, ns);
            }
            return doc.DocumentElement;
        }

        /// <summary>
        /// Read-write exposure attribute: OPC.UA.DA with value 1 for the OPC UA target, and symbol
        /// with value readwrite for every other target.
        /// </summary>
        private static PlcOpenModelExtension.Attribute CreateAttributeSymbol(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            if (targetSystem == TargetSystemModel.BeckhoffTwinCAT3OpcUa)
                return CreateAttribute("OPC.UA.DA", "1");

            return CreateAttribute("symbol", "readwrite");
        }

        /// <summary>
        /// Read-only counterpart. On the OPC UA target it returns the same OPC.UA.DA attribute as
        /// CreateAttributeSymbol, so read and read-write give identical output there.
        /// </summary>
        private static PlcOpenModelExtension.Attribute CreateAttributeSymbolRead(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            if (targetSystem == TargetSystemModel.BeckhoffTwinCAT3OpcUa)
                return CreateAttribute("OPC.UA.DA", "1");

            return CreateAttribute("symbol", "read");
        }

        /// <summary>
        /// Does not depend on the target: symbol=none is returned even when the OPC UA variant is
        /// selected.
        /// </summary>
        internal static PlcOpenModelExtension.Attribute GetAttributeSymbolNone()
        {
            return CreateAttribute("symbol", "none");
        }

        /// <summary>
        /// The attribute carries an empty value, so only its name takes effect.
        /// </summary>
        internal static PlcOpenModelExtension.Attribute GetAttributeInitOnOnlineChange()
        {
            return CreateAttribute("init_on_onlchange", string.Empty);
        }

        /// <summary>
        /// Returned without checking the target. On other targets it can therefore be paired with
        /// symbol=read, as GetAttributesArraySymbolAccessReadStructuredType does.
        /// </summary>
        internal static PlcOpenModelExtension.Attribute GetAttributeSymbolReadStructuredType()
        {
            return CreateAttribute("OPC.UA.DA.StructuredType", "1");
        }

        /// <summary>
        /// Built with an empty value, like the online-change attribute, so only the name is emitted
        /// as meaningful content.
        /// </summary>
        internal static PlcOpenModelExtension.Attribute GetAttributeQualifiedOnly()
        {
            return CreateAttribute("qualified_only", string.Empty);
        }

        /// <summary>
        /// Every attribute in this class is built here; the name and value are not validated.
        /// </summary>
        internal static PlcOpenModelExtension.Attribute CreateAttribute(string name, string value)
        {
            return new PlcOpenModelExtension.Attribute { Name = name, Value = value };
        }

        /// <summary>
        /// Puts qualified_only first, then the target's read-write attribute, because
        /// CreateAttributes keeps the argument order.
        /// </summary>
        internal static PlcOpenModelExtension.Attributes GetAttributesArrayQualifiedOnlyAndSymbol(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            return CreateAttributes(GetAttributeQualifiedOnly(), CreateAttributeSymbol(targetSystem));
        }

        internal static PlcOpenModelExtension.Attributes GetAttributesArrayQualifiedOnlyAndSymbolNone()
        {
            return CreateAttributes(GetAttributeQualifiedOnly(), GetAttributeSymbolNone());
        }

        /// <summary>
        /// Uses the same order with the read variant, so on the OPC UA target the result equals
        /// that of GetAttributesArrayQualifiedOnlyAndSymbol.
        /// </summary>
        internal static PlcOpenModelExtension.Attributes GetAttributesArrayQualifiedOnlyAndSymbolRead(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            return CreateAttributes(GetAttributeQualifiedOnly(), CreateAttributeSymbolRead(targetSystem));
        }

        internal static PlcOpenModelExtension.Attributes GetAttributesArrayQualifiedOnly()
        {
            return CreateAttributes(GetAttributeQualifiedOnly());
        }

        /// <summary>
        /// Single-attribute list whose entry depends on the target, as described for
        /// CreateAttributeSymbol.
        /// </summary>
        internal static PlcOpenModelExtension.Attributes GetAttributesArraySymbol(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            return CreateAttributes(CreateAttributeSymbol(targetSystem));
        }

        internal static PlcOpenModelExtension.Attributes GetAttributesArraySymbolAccessNone()
        {
            return CreateAttributes(GetAttributeSymbolNone());
        }

        internal static PlcOpenModelExtension.Attributes GetAttributesArraySymbolAccessRead(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            return CreateAttributes(CreateAttributeSymbolRead(targetSystem));
        }

        /// <summary>
        /// Holds two attributes: the target's read attribute, then the structured-type marker. On
        /// the OPC UA target this gives OPC.UA.DA=1 followed by OPC.UA.DA.StructuredType=1;
        /// elsewhere it gives symbol=read followed by the marker.
        /// </summary>
        internal static PlcOpenModelExtension.Attributes GetAttributesArraySymbolAccessReadStructuredType(Bridelor.Project.Model.Types.TargetSystemModel targetSystem)
        {
            return CreateAttributes(CreateAttributeSymbolRead(targetSystem), GetAttributeSymbolReadStructuredType());
        }

        internal static PlcOpenModelExtension.Attributes GetAttributesArrayInitOnOnlineChange()
        {
            return CreateAttributes(GetAttributeInitOnOnlineChange());
        }

        /// <summary>
        /// The params array becomes the Attribute array as it is, so the order follows the
        /// arguments. A call with no attributes gives an empty array rather than null.
        /// </summary>
        internal static PlcOpenModelExtension.Attributes CreateAttributes(params PlcOpenModelExtension.Attribute[] attributeItems)
        {
            return new PlcOpenModelExtension.Attributes { Attribute = attributeItems };
        }
    }
}
