/*
 * Builds a PLCopen TC6 project object model, serialises it with XmlSerializer, checks the XML
 * shape in the tc6_0201 namespace, reads it back and requires a second write to give the same
 * text. The model holds a function block with input and constant local variables, an ST body,
 * documentation and an object-id addData entry. It also holds a struct data type and a global
 * variable list carried in project-level addData. A theory checks the identifier rule for names.
 */
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Calsavex.PlcOpen.Common;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;

namespace Calsavex.PlcOpen.Definition.Tests;

public class ProjectXmlTests
{
    /// <summary>
    /// The serialised classes write their elements in this namespace, so every element lookup below
    /// needs it.
    /// </summary>
    private static readonly XNamespace Tc6 = "http://www.plcopen.org/xml/tc6_0201";

    /// <summary>
    /// Serialises any object into an XmlDocument through a navigator writer, giving an XmlElement
    /// for addData's Any. The writer is disposed in the using block before DocumentElement is read.
    /// </summary>
    private static XmlElement ToElement(object o)
    {
        var doc = new XmlDocument();
        using (var w = doc.CreateNavigator()!.AppendChild())
        {
            new XmlSerializer(o.GetType()).Serialize(w, o);
        }
        return doc.DocumentElement!;
    }

    private static XmlElement Xhtml(string text)
    {
        // Creates an XHTML element holding plain text, used for the ST body and the documentation.
        var e = new XmlDocument().CreateElement("xhtml", "http://www.w3.org/1999/xhtml");
        e.InnerText = text;
        return e;
    }

    /// <summary>
    /// ItemElementName picks which child element the type writes, such as BOOL, STRING or derived.
    /// Item holds that element's content, and a bare object() stands for an elementary type with
    /// nothing inside.
    /// </summary>
    private static varListPlainVariable Variable(string name, ItemChoiceType1 type, object item) =>
        new() { name = name, type = new dataType { ItemElementName = type, Item = item } };

    /// <summary>
    /// Writes to a string so the first and second serialisations can be compared as text.
    /// </summary>
    private static string Write(project p)
    {
        var sw = new StringWriter();
        new XmlSerializer(typeof(project)).Serialize(sw, p);
        return sw.ToString();
    }

    private static project BuildProject()
    {
        // The interface Items keep their order, inputVars then localVars, which the read-back
        // check on Items[1] relies on.
        var pou = new projectTypesPou
        {
            name = "FB_Motor",
            pouType = pouType.functionBlock,
            @interface = new projectTypesPouInterface
            {
                Items =
                [
                    new projectTypesPouInterfaceInputVars { variable = [Variable("xStart", ItemChoiceType1.BOOL, new object())] },
                    new projectTypesPouInterfaceLocalVars
                    {
                        constant = true,
                        variable = [Variable("sName", ItemChoiceType1.STRING, new dataTypeString { length = "80" })],
                    },
                ],
            },
            body = [new body { ItemElementName = ItemChoiceType.ST, Item = Xhtml("xOn := xStart;") }],
            documentation = Xhtml("generated"),
            addData = [new addDataData { name = "http://www.3s-software.com/plcopenxml/objectid", handleUnknown = addDataDataHandleUnknown.discard, Any = ToElement(new ObjectId { Text = "1" }) }],
        };

        // The struct's members form a varListPlain under baseType, and the member type refers to
        // ST_Info by name through derived.
        var dataType = new projectTypesDataType
        {
            name = "ST_Event",
            baseType = new dataType
            {
                ItemElementName = ItemChoiceType1.@struct,
                Item = new varListPlain { variable = [Variable("stInfo", ItemChoiceType1.derived, new dataTypeDerived { name = "ST_Info" })] },
            },
        };

        // The variable list is serialised with ToElement and carried in the project's addData, not
        // under types.
        var gvl = new varList
        {
            name = "GVL_Plant",
            persistent = true,
            variable = [new varListPlainVariable
            {
                name = "iCount",
                type = new dataType { ItemElementName = ItemChoiceType1.INT, Item = new object() },
                initialValue = new value { Item = new valueSimpleValue { value = "5" } },
            }],
        };

        return new project
        {
            fileHeader = new projectFileHeader { companyName = "BRIDELOR", productName = "GarreZa", productVersion = "1.0", creationDateTime = new DateTime(2024, 1, 2, 3, 4, 5) },
            contentHeader = new projectContentHeader { name = "BRIDELOR", modificationDateTime = new DateTime(2024, 1, 2, 3, 4, 5) },
            types = new projectTypes { pous = [pou], dataTypes = [dataType] },
            instances = new projectInstances { configurations = [] },
            addData = [new addDataData { name = "http://www.3s-software.com/plcopenxml/globalvars", handleUnknown = addDataDataHandleUnknown.implementation, Any = ToElement(gvl) }],
        };
    }

    [Fact]
    public void ProjectWithPouDataTypeAndGlobalVariables_WritesTc6Xml_AndReadsBackEqual()
    {
        var xml = Write(BuildProject());

        var root = XElement.Parse(xml);
        Assert.Equal(Tc6 + "project", root.Name);
        // The pouType enum is written by its member name, "functionBlock".
        var pou = root.Element(Tc6 + "types")!.Element(Tc6 + "pous")!.Element(Tc6 + "pou")!;
        Assert.Equal("functionBlock", (string?)pou.Attribute("pouType"));
        var inputVariable = pou.Element(Tc6 + "interface")!.Element(Tc6 + "inputVars")!.Element(Tc6 + "variable")!;
        // An elementary type appears as an empty child element named after the type.
        Assert.NotNull(inputVariable.Element(Tc6 + "type")!.Element(Tc6 + "BOOL"));
        var localVars = pou.Element(Tc6 + "interface")!.Element(Tc6 + "localVars")!;
        Assert.Equal("true", (string?)localVars.Attribute("constant"));
        Assert.Equal("80", (string?)localVars.Descendants(Tc6 + "string").Single().Attribute("length"));
        // The ST element holds a single XHTML child whose text is the code.
        Assert.Equal("xOn := xStart;", pou.Element(Tc6 + "body")!.Element(Tc6 + "ST")!.Elements().Single().Value);
        var member = root.Descendants(Tc6 + "dataType").Single().Element(Tc6 + "baseType")!.Element(Tc6 + "struct")!.Element(Tc6 + "variable")!;
        Assert.Equal("ST_Info", (string?)member.Element(Tc6 + "type")!.Element(Tc6 + "derived")!.Attribute("name"));
        // The variable list serialised by ToElement appears as a globalVars element in the TC6
        // namespace under addData/data.
        var globalVars = root.Element(Tc6 + "addData")!.Element(Tc6 + "data")!.Element(Tc6 + "globalVars")!;
        Assert.Equal("GVL_Plant", (string?)globalVars.Attribute("name"));
        Assert.Equal("5", (string?)globalVars.Descendants(Tc6 + "simpleValue").Single().Attribute("value"));

        var back = (project)new XmlSerializer(typeof(project)).Deserialize(new StringReader(xml))!;

        // Writing the read-back project must reproduce the same text, so any member lost on
        // reading would show as a difference.
        Assert.Equal(xml, Write(back));
        var readPou = back.types.pous.Single();
        // Choice items come back as their own types, chosen by element name, so Items[1] is
        // localVars again.
        Assert.IsType<projectTypesPouInterfaceLocalVars>(readPou.@interface.Items[1]);
        Assert.Equal(ItemChoiceType1.STRING, readPou.@interface.Items[1].variable[0].type.ItemElementName);
        Assert.Equal(ItemChoiceType1.derived, ((varListPlain)back.types.dataTypes[0].baseType.Item).variable[0].type.ItemElementName);
    }

    [Theory]
    [InlineData("xStart", true)]
    [InlineData("_Motor_1", true)]
    [InlineData("1Motor", false)]
    [InlineData("Motor__1", false)]
    [InlineData("Motor.1", false)]
    [InlineData("Motor 1", false)]
    [InlineData("Mötor", false)]
    [InlineData("", false)]
    public void IsNamePlcOpenConform_FollowsIecIdentifierRules(string name, bool expected)
    {
        // Per the rows, a name must start with a letter or underscore and contain only ASCII
        // letters, digits and single underscores. A double underscore, a dot, a space, an umlaut,
        // a leading digit or an empty name fails.
        Assert.Equal(expected, PlcOpenHelper.IsNamePlcOpenConform(name));
    }
}
