/*
 * Turns PLCopen XML files into driver objects. The directory loaders pass each *.xml file to
 * LoadDriversFromFile, which walks every function-block POU and hands each interface variable to
 * AddConnectionPoint. That method reads the variable's attributes and sorts it into one of the
 * driver's five collections. TypeOf, InitialValueOf and DocumentationOf rebuild only the parts of
 * the PLCopen model that the connection points keep. Elements are matched by local name only, so
 * files read alike whatever XML namespace they use.
 */
using System.Xml.Linq;
using Bridelor.Core.PlcOpen;

namespace Bridelor.Core
{
    /// <summary>
    /// Reads drivers from PLCopen XML files (tc6_0201): every function block becomes a driver; its input, output and
    /// in-out variables become its connection points, with the attributes of each variable
    /// ({attribute 'name' := 'value'}, exported as addData "Attribute" elements) under lower-case names. Variables
    /// marked 'parameter' become driver parameters and those marked 'cmz' driver CMZs.
    /// </summary>
    public static class BridelorDriverHelper
    {
        /// <summary>
        /// Starts an empty list and fills it through the ref overload.
        /// </summary>
        public static List<BridelorCreatorDriver> LoadDriversFromDirectory(string directory)
        {
            var drivers = new List<BridelorCreatorDriver>();
            LoadDriversFromDirectory(directory, ref drivers);
            return drivers;
        }

        /// <summary>
        /// Only the top level of the directory is searched, and files are taken in the order
        /// Directory.GetFiles returns them. The existing contents of drivers are kept, so calls for
        /// several directories accumulate into one list. A malformed file makes XDocument.Load
        /// throw, which ends the loop.
        /// </summary>
        public static void LoadDriversFromDirectory(string directory, ref List<BridelorCreatorDriver> drivers)
        {
            foreach (var file in Directory.GetFiles(directory, "*.xml"))
            {
                drivers.AddRange(LoadDriversFromFile(file));
            }
        }

        public static List<BridelorCreatorDriver> LoadDriversFromFile(string fileName)
        {
            var document = XDocument.Load(fileName);
            var drivers = new List<BridelorCreatorDriver>();
            // Function blocks anywhere in the document are taken, while programs and functions are
            // skipped. A file with no function block yields an empty list.
            foreach (var pou in document.Descendants().Where(e => e.Name.LocalName == "pou" && (string)e.Attribute("pouType") == "functionBlock"))
            {
                // The trimmed documentation text serves as both Description and PouDocumentation.
                // Both are null when the POU has no documentation element.
                var documentation = DocumentationOf(pou)?.InnerText;
                var driver = new BridelorCreatorDriver
                {
                    Name = (string)pou.Attribute("name"),
                    FriendlyName = (string)pou.Attribute("name"),
                    Description = documentation,
                    PouDocumentation = documentation,
                    Filename = Path.GetFullPath(fileName),
                };
                // A POU without an interface element still becomes a driver, with all five
                // collections empty.
                var pouInterface = pou.Elements().FirstOrDefault(e => e.Name.LocalName == "interface");
                // Each child of interface is a variable list such as inputVars, outputVars,
                // inOutVars or localVars. Its element name is passed on and decides the kind of
                // connection point when no attribute does.
                foreach (var varList in pouInterface?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    foreach (var variable in varList.Elements().Where(e => e.Name.LocalName == "variable"))
                    {
                        AddConnectionPoint(driver, varList.Name.LocalName, variable);
                    }
                }

                // Drivers are added whatever their name, so two blocks with the same name give two
                // drivers.
                drivers.Add(driver);
            }

            return drivers;
        }

        /// <summary>Type prefix of a variable name, as the code generation uses it, e.g. "x" for BOOL and "r" for REAL; other types have none.</summary>
        public static string GetDeclarationPrefix(ItemChoiceType1 type) => type switch
        {
            ItemChoiceType1.BOOL => "x",
            ItemChoiceType1.BYTE => "b",
            ItemChoiceType1.WORD => "w",
            ItemChoiceType1.DWORD => "dw",
            ItemChoiceType1.LWORD => "lw",
            ItemChoiceType1.SINT => "si",
            ItemChoiceType1.USINT => "usi",
            ItemChoiceType1.INT => "i",
            ItemChoiceType1.UINT => "ui",
            ItemChoiceType1.DINT => "di",
            ItemChoiceType1.UDINT => "udi",
            ItemChoiceType1.LINT => "li",
            ItemChoiceType1.ULINT => "uli",
            ItemChoiceType1.REAL => "r",
            ItemChoiceType1.LREAL => "lr",
            ItemChoiceType1.TIME => "tim",
            ItemChoiceType1.@string => "str",
            ItemChoiceType1.wstring => "wstr",
            _ => string.Empty,
        };

        /// <summary>
        /// Collects the attributes into a dictionary, then picks the connection point type and
        /// fills it from the variable element.
        /// </summary>
        private static void AddConnectionPoint(BridelorCreatorDriver driver, string varListName, XElement element)
        {
            // Attribute names are lower-cased and grouped, so if one variable carries both "CMZ"
            // and "cmz", the first one's value wins. A missing Name becomes the key "" and a
            // missing Value the value "". Descendants gathers attributes at any depth under the
            // variable.
            var attributes = element.Descendants().Where(e => e.Name.LocalName == "Attribute")
                .GroupBy(e => ((string)e.Attribute("Name") ?? string.Empty).ToLowerInvariant())
                .ToDictionary(g => g.Key, g => (string)g.First().Attribute("Value") ?? string.Empty);
            // Attributes are checked before the list name: a variable marked cmz is a CMZ even in
            // outputVars, and cmz beats parameter when both are set. Variables of other lists,
            // such as localVars, match no case and get null.
            BridelorCreatorDriverBase point = varListName switch
            {
                _ when attributes.ContainsKey("cmz") => new BridelorCreatorDriverCMZ(),
                _ when attributes.ContainsKey("parameter") => new BridelorCreatorDriverParameter(),
                "inputVars" => new BridelorCreatorDriverInput(),
                "outputVars" => new BridelorCreatorDriverOutput(),
                "inOutVars" => new BridelorCreatorDriverInOut(),
                _ => null,
            };
            // Variables that match no kind are dropped with no error.
            if (point == null)
            {
                return;
            }

            point.Name = (string)element.Attribute("name");
            point.Attributes = attributes;
            // The variable name is stored twice, as the point's Name and inside the PLCopen
            // variable; the interface hash of BridelorCreatorDriverBase reads both.
            point.Variable = new varListPlainVariable
            {
                name = point.Name,
                type = TypeOf(element.Elements().FirstOrDefault(e => e.Name.LocalName == "type")),
                initialValue = InitialValueOf(element),
                documentation = DocumentationOf(element),
            };
            // Stays null when the variable has no documentation element.
            point.Description = point.Variable.documentation?.InnerText;
            // ParentDriver is not serialized; the driver's OnDeserialized sets it again after
            // loading.
            point.ParentDriver = driver;
            // The concrete type chosen above picks the collection, and the five cases cover every
            // type that can be chosen.
            switch (point)
            {
                case BridelorCreatorDriverCMZ cmz: driver.CMZs.Add(cmz); break;
                case BridelorCreatorDriverParameter parameter: driver.Parameters.Add(parameter); break;
                case BridelorCreatorDriverInput input: driver.Inputs.Add(input); break;
                case BridelorCreatorDriverOutput output: driver.Outputs.Add(output); break;
                case BridelorCreatorDriverInOut inOut: driver.InOuts.Add(inOut); break;
            }
        }

        /// <summary>
        /// The first child of the type element names the type, as in &lt;BOOL/&gt;, &lt;derived
        /// name="..."/&gt; or &lt;string length="80"/&gt;. Null comes back when the type element is
        /// missing or empty.
        /// </summary>
        private static dataType TypeOf(XElement typeElement)
        {
            var kind = typeElement?.Elements().FirstOrDefault();
            if (kind == null)
            {
                return null;
            }

            // The match ignores case, so "BOOL" and "bool" both map to BOOL; names the enum lacks
            // fall back to ANY.
            var choice = Enum.TryParse<ItemChoiceType1>(kind.Name.LocalName, true, out var known) ? known : ItemChoiceType1.ANY;
            var result = new dataType { ItemElementName = choice };

            // Only derived and string types carry extra data: the derived type's name and the
            // string's length as text. Every other type leaves Item null.
            if (choice == ItemChoiceType1.derived)
            {
                result.Item = new dataTypeDerived { name = (string)kind.Attribute("name") };
            }
            else if (choice == ItemChoiceType1.@string)
            {
                result.Item = new dataTypeString { length = (string)kind.Attribute("length") };
            }

            return result;
        }

        private static value InitialValueOf(XElement element)
        {
            // Only a simpleValue initial value is read; array or struct initial values give null,
            // the same as no initialValue at all.
            var simpleValue = element.Elements().FirstOrDefault(e => e.Name.LocalName == "initialValue")?.Elements().FirstOrDefault(e => e.Name.LocalName == "simpleValue");
            return simpleValue == null ? null : new value { Item = new valueSimpleValue { value = (string)simpleValue.Attribute("value") } };
        }

        private static formattedText DocumentationOf(XElement element)
        {
            var documentation = element.Elements().FirstOrDefault(e => e.Name.LocalName == "documentation");
            // Value joins all text under the element, including nested markup such as XHTML, and
            // the result is trimmed.
            return documentation == null ? null : new formattedText { InnerText = documentation.Value.Trim() };
        }
    }

    /// <summary>
    /// Parameter types with no case here map to ANY; STRING maps to the PLCopen string member.
    /// </summary>
    public static class BridelorPlcCodeGeneratorHelper
    {
        /// <summary>PLCopen elementary type of a parameter type.</summary>
        public static ItemChoiceType1 GetBasicItemDataType(ParameterTwinCatType type) => type switch
        {
            ParameterTwinCatType.BOOL => ItemChoiceType1.BOOL,
            ParameterTwinCatType.BYTE => ItemChoiceType1.BYTE,
            ParameterTwinCatType.WORD => ItemChoiceType1.WORD,
            ParameterTwinCatType.DWORD => ItemChoiceType1.DWORD,
            ParameterTwinCatType.SINT => ItemChoiceType1.SINT,
            ParameterTwinCatType.USINT => ItemChoiceType1.USINT,
            ParameterTwinCatType.INT => ItemChoiceType1.INT,
            ParameterTwinCatType.UINT => ItemChoiceType1.UINT,
            ParameterTwinCatType.DINT => ItemChoiceType1.DINT,
            ParameterTwinCatType.UDINT => ItemChoiceType1.UDINT,
            ParameterTwinCatType.LINT => ItemChoiceType1.LINT,
            ParameterTwinCatType.ULINT => ItemChoiceType1.ULINT,
            ParameterTwinCatType.REAL => ItemChoiceType1.REAL,
            ParameterTwinCatType.LREAL => ItemChoiceType1.LREAL,
            ParameterTwinCatType.TIME => ItemChoiceType1.TIME,
            ParameterTwinCatType.STRING => ItemChoiceType1.@string,
            _ => ItemChoiceType1.ANY,
        };
    }
}
