/*
 * Static helpers that turn the code generator's model into PLCopen XML pieces and text listings.
 * Code bodies, comments and version headers become standalone xhtml elements holding text.
 * Variables become plain variables, with array types nested level by level and attributes and
 * initial values attached. Typed extra-data entries share one naming scheme and are built by
 * CreateAddData, which serializes arbitrary objects into an element through XmlSerializer.
 * ToCodeAsText writes a readable listing of variables and POU code, separated by marker comment
 * lines, instead of XML.
 */
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Bridelor.CodeGeneration.Common;
using Bridelor.Project.Model.Ids;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.Helper;
using System.Text;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

internal static class ShemaElementHelper 
{
    /// <summary>
    /// Takes the builder's built string and wraps it the same way as the string overload.
    /// </summary>
    public static XmlElement ToPlcOpenCodeXml(this CodeBuilder builder) 
    {
        var buildString = builder.Build();
        return buildString.ToPlcOpenCodeXml();
    }
    
    /// <summary>
    /// Creates an element named xhtml in the XHTML namespace inside a new XmlDocument without
    /// appending it there. InnerText stores the content as a text node, so characters such as &lt;
    /// are escaped on output rather than parsed as markup.
    /// </summary>
    public static XmlElement ToPlcOpenCodeXml(this string content)
    {
        var xmlDoc = new XmlDocument();

        XmlElement xhtmlElement = xmlDoc.CreateElement("xhtml", "http://www.w3.org/1999/xhtml");
        xhtmlElement.InnerText = content;

        return xhtmlElement;
    }

    public static varListPlainVariable ToPlcOpenCodeXml(this VarInfo varInfo)
    {
        return varInfo.ToPlcOpenXml();
    }

    #region Create element
    /// <summary>
    /// Pads the trimmed comment with a newline and a space on each side: "  Motor on " becomes
    /// NewLine + " Motor on " + NewLine.
    /// </summary>
    internal static XmlElement CreateCommentElement(string comment)
    {
        string paddedComment = $"{Environment.NewLine} {comment.Trim()} {Environment.NewLine}";

        var xmlDoc = new XmlDocument();
        XmlElement xhtmlElement = xmlDoc.CreateElement("xhtml", "http://www.w3.org/1999/xhtml");
        xhtmlElement.InnerText = paddedComment;

        return xhtmlElement;
    }

    /// <summary>
    /// InitValue is used as the simple value text; only STRING variables have it wrapped in single
    /// quotes, so abc becomes 'abc'.
    /// </summary>
    internal static value CreateInitialValue(VarInfo varInfo) 
    {
        string initVal = varInfo.InitValue;

        if (varInfo.DataType.Equals(ItemChoiceType1.STRING)) 
        {
            initVal = $"'{initVal}'";
        }

        var valueSimpleValue = new valueSimpleValue()
        {
            value = initVal
        };

        var val = new Calsavex.PlcOpen.Definition.value()
        {
            Item = valueSimpleValue
        };

        return val;
    }
    #endregion

    /// <summary>
    /// Writes "&lt;formatted type&gt; &lt;name&gt;", with FormatDataType deciding the type text.
    /// </summary>
    internal static StringBuilder ToCodeAsText(this VarInfo varInfo)
    {
        StringBuilder sb = new StringBuilder();
        string s = ValueFormatter.FormatDataType(varInfo);

        sb.Append(s).Append(" ").Append(varInfo.Name);

        // Adds an access suffix when the attribute's integer value is nonzero or it differs from
        // None, shown through the enum's ToString inside " [Access :: ...]".
        if ((int)varInfo.VariableAttribute != 0 || varInfo.VariableAttribute != PlcAccessAttribute.None)
        {
            sb.Append($" [Access :: {varInfo.VariableAttribute}]");
        }

        return sb;
    }

    /// <summary>
    /// For each tuple, writes its variable collections under parentName, then a POU header, then
    /// each POU's variables and code. The headers use parentName for every tuple.
    /// </summary>
    internal static StringBuilder ToCodeAsText(List<(FolderBuilder, List<PouBuilder>, List<IPlcVariableCollection>)> items, string parentName = "")
    {
        StringBuilder sb = new StringBuilder();

        //Sequences
        foreach (var pluginData in items)
        {
            // Item3 holds the variable collections and Item2 the POUs of this entry.
            sb.Append(ToCodeAsText(parentName, pluginData.Item3));

            sb.AppendLine();
            sb.AppendLine($"// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> POU s for [{parentName}] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
            sb.AppendLine();

            foreach (var pouData in pluginData.Item2) 
            {

                sb.AppendLine();
                sb.AppendLine($"// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Pou [{pouData.Name}] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                sb.AppendLine();

                sb.Append(ToCodeAsText(pouData.Name, pouData.VariableList));

                sb.AppendLine();
                sb.AppendLine($"// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> CODE Content [{pouData.Name}] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
                // Appends the POU's generated code text followed by a newline.
                sb.AppendLine(pouData.ToPlcOpenCode());

                sb.AppendLine();
            }
        }
        return sb;
    }

    /// <summary>
    /// An empty list writes an Empty marker after the header and returns early.
    /// </summary>
    private static StringBuilder ToCodeAsText(string parentName, List<IPlcVariableCollection> variables)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine();
        sb.AppendLine($"// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Variables [{parentName}] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        sb.AppendLine();

        if (variables?.Count <= 0)
        {
            sb.AppendLine("// ---------------------------- <<<<<< Empty >>>>>>> ----------------------------");
            sb.AppendLine();
            return sb;
        }

        foreach (var varInfo in variables)
        {
            sb.AppendLine(varInfo.ToCodeAsText());
        }
        return sb;
    }
    /// <summary>
    /// Same layout as the collection overload, but each VarInfo is written by the VarInfo extension
    /// above.
    /// </summary>
    private static StringBuilder ToCodeAsText(string parentName, List<VarInfo> variables)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine();
        sb.AppendLine($"// >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>> Variables [{parentName}] >>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
        sb.AppendLine();

        if (variables?.Count <= 0) 
        {
            sb.AppendLine("// ---------------------------- <<<<<< Empty >>>>>>> ----------------------------");
            sb.AppendLine();
            return sb;
        }

        foreach (var varInfo in variables)
        {
            // Each variable goes on its own line.
            sb.Append(varInfo.ToCodeAsText()).AppendLine();
        }
        return sb;
    }

    #region  PlcOpen XML Creation
    /// <summary>
    /// Creates Base data name lognames to PlcData Types.
    /// Very limited used func
    /// </summary>
    /// <param name="plcDataType"></param>
    /// <returns></returns>
    internal static Calsavex.PlcOpen.Definition.dataType Convert(
        Calsavex.PlcOpen.Definition.ItemChoiceType1 plcDataType,
        int length = 80, string nameDerived = "")
    {
        // Maps an element type to a dataType. STRING carries its length as text (the default gives
        // "80"). Derived and pointer require nameDerived or throw ArgumentException. Any other
        // type gets an empty object as its item, so ItemElementName alone names it.
        var dt = new Calsavex.PlcOpen.Definition.dataType();
        dt.ItemElementName = plcDataType;

        if (plcDataType == ItemChoiceType1.STRING)
        {
            var dtS = new Calsavex.PlcOpen.Definition.dataTypeString();
            dtS.length = length.ToString();
            dt.Item = dtS;
        }
        else if (plcDataType == ItemChoiceType1.derived)
        {
            if (string.IsNullOrEmpty(nameDerived))
                throw new ArgumentException($"Derived Name {nameof(nameDerived)} must be set for type {plcDataType}");


            var derivedDt = new dataTypeDerived()
            {
                name = nameDerived
            };

            dt.Item = derivedDt;
        }
        else if (plcDataType == ItemChoiceType1.pointer)
        {
            if (string.IsNullOrEmpty(nameDerived))
                throw new ArgumentException($"Parameter {nameof(nameDerived)} must be set for type {plcDataType}");


            // Example: Convert(pointer, nameDerived: "ST_Motor") yields a pointer whose base type
            // is the derived type ST_Motor.
            var pointerType = new dataTypePointer();


            var dtBase = new Calsavex.PlcOpen.Definition.dataType();
            dtBase.ItemElementName = Calsavex.PlcOpen.Definition.ItemChoiceType1.derived;

            var derivedDt = new dataTypeDerived()
            {
                name = nameDerived
            };
            dtBase.Item = derivedDt;

            pointerType.baseType = dtBase;

            dt.Item = pointerType;
        }
        else
        {
            dt.Item = new object();
        }

        return dt;
    }

    /// <summary>
    /// The 18 elementary types written directly as an array's element type; any other type, STRING
    /// included, is referenced as a derived type by name.
    /// </summary>
    private static HashSet<ItemChoiceType1> BasicItemTypes = new HashSet<ItemChoiceType1>()
    {
        ItemChoiceType1.BOOL,
        ItemChoiceType1.BYTE,
        ItemChoiceType1.WORD,
        ItemChoiceType1.DWORD,
        ItemChoiceType1.LWORD,
        ItemChoiceType1.SINT,
        ItemChoiceType1.USINT,
        ItemChoiceType1.INT,
        ItemChoiceType1.UINT,
        ItemChoiceType1.DINT,
        ItemChoiceType1.UDINT,
        ItemChoiceType1.LINT,
        ItemChoiceType1.ULINT,
        ItemChoiceType1.CHAR,
        ItemChoiceType1.WCHAR,
        ItemChoiceType1.REAL,
        ItemChoiceType1.LREAL,
        ItemChoiceType1.TIME,
    };

    /// <summary>
    /// Builds an array variable by walking ArrayLevel from the highest Level down. Each level fills
    /// the current array's single dimension; level 0 sets the element type and stops, and other
    /// levels nest a new array as the base type. Example: levels 1 [0..9] and 0 [1..3] of INT give
    /// ARRAY[0..9] OF ARRAY[1..3] OF INT.
    /// </summary>
    internal static varListPlainVariable CreateVarListPlainVariableArray(VarInfo varInfo)
    {
        varListPlainVariable var = new varListPlainVariable();
        var.name = varInfo.Name;

        var dt = new dataType();

        dt.ItemElementName = Calsavex.PlcOpen.Definition.ItemChoiceType1.array;

        dataTypeArray dataTypeA = new dataTypeArray();

        dataTypeArray currentDataType = dataTypeA;

        // Descending order makes the entry with the largest Level the outermost dimension.
        var levelGrp = varInfo.ArrayLevel
            .OrderByDescending(item => item.Level);
        foreach (var al in levelGrp)
        {
            currentDataType.dimension = new rangeSigned[] 
            { 
                new rangeSigned()
                {
                    lower = al.LowerLimit, 
                    upper = al.UpperLimit
                } 
            };

            // An upper limit of * (surrounding spaces ignored) replaces the range with one that
            // sets only upper to *, leaving lower unset.
            if (al.UpperLimit.Trim().Equals("*"))
            {
                currentDataType.dimension = new rangeSigned[]
                {
                    new rangeSigned()
                    {

                        upper = "*"
                    }
                };
            }

            // The break below ends the walk at level 0, so any entries ordered after it, such as
            // negative levels, are not visited.
            if (al.Level == 0)
            {
                if (BasicItemTypes.Contains(varInfo.DataType))
                {
                    currentDataType.baseType = new dataType()
                    {
                        ItemElementName = varInfo.DataType,
                        Item = new object(),
                    };
                }
                else 
                {
                    // Non-elementary element types are referenced by the text of NameDerivedType.
                    currentDataType.baseType = new dataType()
                    {
                        ItemElementName = Calsavex.PlcOpen.Definition.ItemChoiceType1.derived,
                        Item = new Calsavex.PlcOpen.Definition.dataTypeDerived()
                        {
                            name = varInfo.NameDerivedType.ToString()
                        }
                    };
                }
                break;
            }
            else
            {
                var dataTypeNextLevel = new dataTypeArray();
                currentDataType.baseType = new dataType();
                currentDataType.baseType.ItemElementName = Calsavex.PlcOpen.Definition.ItemChoiceType1.array;
                currentDataType.baseType.Item = dataTypeNextLevel;
                // Moves down so the next level fills the nested array.
                currentDataType = dataTypeNextLevel;
            }
        }

        dt.Item = dataTypeA;
        var.type = dt;

        // An attributes entry is always attached, even when no attribute flags are set.
        var.addData = CreateVariableAttributeData(varInfo);

        // An initial value is written only when InitValue is non-empty.
        if (!string.IsNullOrEmpty(varInfo.InitValue))
        {
            var.initialValue = CreateInitialValue(varInfo);
        }

        return var;
    }

    /// <summary>
    /// Starts from the symbol-access attributes for VariableAttribute and merges the constant and
    /// array-pointer attributes when those flags are set. Returns them as a single attributes
    /// entry.
    /// </summary>
    internal static addDataData[] CreateVariableAttributeData(VarInfo varInfo) 
    {
        var atts = PlcOpenAttributeHelper.GetAttributesSymbolAccess(varInfo.VariableAttribute);

        if (varInfo.IsConstant)
        {
            atts = PlcOpenAttributeHelper.Merge(atts, PlcOpenAttributeHelper.GetAttributesWithInputConstant().Attribute);
        }

        if (varInfo.IsArrayPointer)
        {
            atts = PlcOpenAttributeHelper.Merge(atts, PlcOpenAttributeHelper.GetAttributesArrayPointerDimensionOne().Attribute);
        }

        return new addDataData[]
        {
            CreateAddDataImplementation(atts)
        };
    }

    /// <summary>
    /// Unlike the one-argument overload, stores the comment unpadded and assigns it directly to the
    /// variable's documentation.
    /// </summary>
    internal static void CreateCommentElement(string comment, varListPlainVariable var)
    {
        var xmlDoc = new XmlDocument();

        XmlElement xhtmlElement = xmlDoc.CreateElement("xhtml", "http://www.w3.org/1999/xhtml");
        xhtmlElement.InnerText = comment;
        var.documentation = xhtmlElement;
    }

    /// <summary>
    /// Must be set applicationVersion 
    /// this is required for the g_ControlCode_Generic_Version
    /// </summary>
    /// <param name="versionGarreZa"></param>
    /// <returns></returns>
    public static XmlElement GetVersionHeaderElement(Version versionGarreZa)
    {
        // Version.ToString gives the dotted form, e.g. new Version(3, 0, 1) gives "3.0.1".
        return GetVersionHeaderElement(versionGarreZa.ToString());
    }

    /// <summary>
    /// Must be set applicationVersion 
    /// this is required for the g_ControlCode_Generic_Version
    /// </summary>
    /// <param name="versionGarreZa"></param>
    /// <returns></returns>
    public static XmlElement GetVersionHeaderElement(string versionGarreZa)
    {
        var sb = new StringBuilder();

        var doc = new XmlDocument();
        XmlElement dataVersion = doc.CreateElement("xhtml", "http://www.w3.org/1999/xhtml");

        sb.AppendLine($"Copyright Bridelor Technology GmbH by Bridelor Studio ({versionGarreZa})");
        sb.AppendLine(versionGarreZa);
        sb.AppendLine("This function has been automatically generated.");

        dataVersion.InnerText = sb.ToString();

        return dataVersion;
    }

    #region Create add Data

    /// <summary>
    /// These wrappers only fix the name suffix and handleUnknown. Objectid and projectstructure use
    /// discard; method, attributes, globalvars and mixedattrsvarlist use implementation.
    /// </summary>
    internal static addDataData CreateAddDataMethod(object anyContent)
    {
        return CreateAddData(anyContent, addDataDataHandleUnknown.implementation, "method");
    }

    internal static addDataData CreateAddDataObjectId(object anyContent)
    {
        return CreateAddData(anyContent, addDataDataHandleUnknown.discard, "objectid");
    }

    internal static addDataData CreateAddDataImplementation(object anyContent)
    {
        return CreateAddData(anyContent, addDataDataHandleUnknown.implementation, "attributes");
    }

    internal static addDataData CreateAddDataGlobalVars(object anyContent)
    {
        return CreateAddData(anyContent, addDataDataHandleUnknown.implementation, "globalvars");
    }

    /// <summary>
    /// Copies the given lists into a new array in the same order, wraps them in one
    /// MixedAttrsVarList and serializes it; calling with no arguments gives an empty array.
    /// </summary>
    internal static addDataData CreateAddDataMixedAttributeVars(
        params globalVars[] vars)
    {
        var mixedVar = new MixedAttrsVarList();
        mixedVar.GlobalVars = new globalVars[vars.Length];

        for (int i = 0; i < vars.Length; i++)
        {
            mixedVar.GlobalVars[i] = vars[i]; 
        }

        return CreateAddData(mixedVar,
            addDataDataHandleUnknown.implementation, "mixedattrsvarlist");
    }

    internal static addDataData CreateAddDataProjectStructure(object anyContent)
    {
        return CreateAddData(anyContent, addDataDataHandleUnknown.discard, "projectstructure");
    }

    /// <summary>
    /// Unlike CreateAddData, uses the name exactly as given, without a prefix.
    /// </summary>
    internal static addDataData CreateAddDataElement(
        string name,
        XmlElement content,
        addDataDataHandleUnknown handleUnknown)
    {
        return new addDataData { name = name, Any = content, handleUnknown = handleUnknown };
    }

    /// <summary>
    /// The name is a fixed namespace prefix followed by itemDescription, and the content is
    /// serialized. Calls whose argument is statically typed object, such as the wrappers above,
    /// bind here even when the runtime value is an XmlElement.
    /// </summary>
    internal static addDataData CreateAddData(object anyContent, addDataDataHandleUnknown dataHandle, string itemDescription)
    {
        return new addDataData
        {
            name = "http://www.3s-software.com/plcopenxml/" + itemDescription,
            handleUnknown = dataHandle,
            Any = SerializeToXmlElement(anyContent)
        };
    }

    /// <summary>
    /// Chosen when the argument's static type is XmlElement; the element is stored as is, without
    /// serializing.
    /// </summary>
    internal static addDataData CreateAddData(XmlElement xml, addDataDataHandleUnknown dataHandle, string itemDescription)
    {
        return new addDataData
        {
            name = "http://www.3s-software.com/plcopenxml/" + itemDescription,
            handleUnknown = dataHandle,
            Any = xml
        };
    }

    #endregion

    /// <summary>
    /// Serializes o with an XmlSerializer for its runtime type into a new XmlDocument and returns
    /// the root element. The empty prefix mapping keeps the serializer from adding xsi and xsd
    /// namespace declarations. o must not be null, since GetType on null throws
    /// NullReferenceException.
    /// </summary>
    internal static XmlElement SerializeToXmlElement(object o)
    {

        XmlDocument xmlDoc = new XmlDocument();
        // AppendChild returns a writer that builds nodes in the document; disposing it at the end
        // of the using block completes the write before DocumentElement is read.
        using (XmlWriter w = xmlDoc.CreateNavigator().AppendChild())
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);

            XmlSerializer xmlSerializer = new XmlSerializer(o.GetType());
            xmlSerializer.Serialize(w, o, namespaces);
        }

        return xmlDoc.DocumentElement;
    }
    #endregion

}
