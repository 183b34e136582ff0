/*
 * Produces the PLCopen Attribute and Attributes objects that mark generated variables and types,
 * from single name/value pairs made by CreateAttribute up to fixed sets built by the array
 * helpers, Wrap and Merge. Wherever a PlcAccessAttribute is passed, it chooses between a TwinCAT
 * OPC form and a default symbol form of the access attribute. GetAttributesSymbolAccess is the
 * public entry point that turns one access option into a whole Attributes set. No state is kept,
 * and each call returns newly created objects.
 */
using Calsavex.PlcOpen.Definition.PlcOpenModelExtension;
using Attribute = Calsavex.PlcOpen.Definition.PlcOpenModelExtension.Attribute;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema;

/// <summary>
/// Helper class for building plc open attributes.
/// </summary>
public static class PlcOpenAttributeHelper
{
    private static Attribute GetAttributeSymbolReadWrite(PlcAccessAttribute plcAccessAttribute)
    {
        // Only the two TwinCAT OPC members select the OPC form; any other value, including None
        // and NoAttribute, falls through to the default symbol readwrite attribute.
        if (plcAccessAttribute == PlcAccessAttribute.SymbolReadWriteOpcTwincat ||
            plcAccessAttribute == PlcAccessAttribute.SymbolReadOpcTwincat)
        {
            return GetAttributeSymbolReadWriteTwincatOpc();
        }

        return GetAttributeSymbolReadWriteDefault();
    }

    private static Attribute GetAttributeSymbolReadWriteDefault()
    {
        return CreateAttribute("symbol", "readwrite");
    }

    private static Attribute GetAttributeSymbolReadWriteTwincatOpc()
    {
        // Uses the same name and value as the read-only OPC attribute further down, so in the OPC
        // form read and read-write access give identical output.
        return CreateAttribute("OPC.UA.DA", "1");
    }

    internal static Attribute GetAttributeSymbolRead(PlcAccessAttribute plcAccessAttribute)
    {
        // Same selection as the read-write helper above, so for example SymbolReadWriteOpcTwincat
        // also yields the OPC attribute here rather than symbol read.
        if (plcAccessAttribute == PlcAccessAttribute.SymbolReadWriteOpcTwincat ||
            plcAccessAttribute == PlcAccessAttribute.SymbolReadOpcTwincat)
        {
            return GetAttributeSymbolReadTwincatOpc();
        }

        return GetAttributeSymbolReadDefault();
    }

    /// <summary>
    /// The default of 1 is what GetAttributesArrayPointerDimensionOne relies on, giving the value
    /// "1".
    /// </summary>
    private static Attribute GetAttributeDimensions(int d = 1)
    {
        return CreateAttribute("Dimensions", d.ToString());
    }

    private static Attribute GetAttributeSymbolReadDefault()
    {
        return CreateAttribute("symbol", "read");
    }

    private static Attribute GetAttributeSymbolReadTwincatOpc()
    {
        return CreateAttribute("OPC.UA.DA", "1");
    }
    private static Attribute GetAttributeSymbolReadStructuredTypeTwincatOpc()
    {
        return CreateAttribute("OPC.UA.DA.StructuredType", "1");
    }

    /// <summary>
    /// Entry order is fixed: qualified_only first, then symbol none.
    /// </summary>
    private static Attributes GetAttributesArrayQualifiedOnlyAndSymbolNone()
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[2];
        attributes.Attribute[0] = GetAttributeQualifiedOnly();
        attributes.Attribute[1] = GetAttributeSymbolNone();
        return attributes;
    }

    internal static Attributes GetAttributesArrayPointerDimensionOne()
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[2];
        attributes.Attribute[0] = GetVariableLengthArray();
        attributes.Attribute[1] = GetAttributeDimensions();
        return attributes;
    }

    /// <summary>
    /// This and the next two flag attributes go through the name-only overload, so no Value is
    /// assigned to them.
    /// </summary>
    internal static Attribute GetAttributeInitOnOnlineChange()
    {
        return CreateAttribute("init_on_onlchange");
    }

    internal static Attribute GetAttributeQualifiedOnly()
    {
        return CreateAttribute("qualified_only");
    }

    internal static Attribute GetVariableLengthArray()
    {
        return CreateAttribute("variable_length_array");
    }

    internal static Attribute GetAttributeSymbolNone()
    {
        return CreateAttribute("symbol", "none");
    }

    internal static Attributes GetAttributesWithInputConstant()
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[1];
        // Unlike the flag attributes, input_constant is given an explicit empty string value.
        attributes.Attribute[0] = CreateAttribute("input_constant", string.Empty);
        return attributes;
    }


    internal static Attributes GetAttributesArraySymbolAccessNone()
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[1];
        attributes.Attribute[0] = GetAttributeSymbolNone();
        return attributes;
    }

    /// <summary>
    /// qualified_only always comes first and the symbol entry second; for example
    /// SymbolReadWriteOpcTwincat gives qualified_only followed by OPC.UA.DA with value 1.
    /// </summary>
    internal static Attributes GetAttributesArrayQualifiedOnlyAndSymbol(PlcAccessAttribute plcAccessAttribute)
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[2];
        attributes.Attribute[0] = GetAttributeQualifiedOnly();
        attributes.Attribute[1] = GetAttributeSymbolReadWrite(plcAccessAttribute);
        return attributes;
    }

    internal static Attributes GetAttributesArrayQualifiedOnlyAndSymbolRead(PlcAccessAttribute plcAccessAttribute)
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[2];
        attributes.Attribute[0] = GetAttributeQualifiedOnly();
        attributes.Attribute[1] = GetAttributeSymbolRead(plcAccessAttribute);
        return attributes;
    }

    internal static Attributes GetAttributesArrayQualifiedOnly()
    {
        var attributes = new Attributes();
        attributes.Attribute = new Attribute[1];
        attributes.Attribute[0] = GetAttributeQualifiedOnly();
        return attributes;
    }

    /// <summary>
    /// Returns the Attributes object containing the attributes needed for basic read operations by symbols.
    /// </summary>
    /// <returns>The Attributes object containing the attributes needed for basic read operations by symbols.</returns>
    public static Attributes GetAttributesSymbolAccess(PlcAccessAttribute plcAccessAttribute)
    {
        // NoAttribute and both ADS options produce an empty array rather than null.
        // ConfigStructure is the only option that uses the structured-type OPC attribute, and any
        // value not listed, such as an integer cast to the enum, throws ArgumentException.
        return plcAccessAttribute switch
        {
            PlcAccessAttribute.NoAttribute => GetEmptyAttributes(),
            PlcAccessAttribute.None => GetAttributesArraySymbolAccessNone(),
            PlcAccessAttribute.SymbolReadOpcDefault => Wrap(GetAttributeSymbolReadDefault()),
            PlcAccessAttribute.SymbolReadOpcTwincat => Wrap(GetAttributeSymbolReadTwincatOpc()),
            PlcAccessAttribute.SymbolReadWriteOpcDefault => Wrap(GetAttributeSymbolReadWriteDefault()),
            PlcAccessAttribute.SymbolReadWriteOpcTwincat => Wrap(GetAttributeSymbolReadWriteTwincatOpc()),
            PlcAccessAttribute.SymbolReadAds => GetEmptyAttributes(),
            PlcAccessAttribute.SymbolReadWriteAds => GetEmptyAttributes(),
            PlcAccessAttribute.ConfigStructure => Wrap(GetAttributeSymbolReadStructuredTypeTwincatOpc()),
            _ => throw new ArgumentException($"Value {plcAccessAttribute} is not supported in {nameof(GetAttributesSymbolAccess)}.")
        };
    }

    /// <summary>
    /// Returning a zero-length array keeps the result usable by Merge, which enumerates
    /// set.Attribute.
    /// </summary>
    private static Attributes GetEmptyAttributes()
    {
        return new Attributes
        {
            Attribute = new Attribute[0]
        };
    }

    internal static Attribute CreateAttribute(string name, string value)
    {
        return new Attribute
        {
            Name = name,
            Value = value
        };
    }

    private static Attribute CreateAttribute(string name)
    {
        return new Attribute
        {
            Name = name
        };
    }

    /// <summary>
    /// Builds a new Attributes without changing set: the existing entries come first in their
    /// order, followed by the extra ones, and duplicates are kept. For example, merging a set
    /// holding qualified_only with symbol none gives a two-entry array.
    /// </summary>
    internal static Attributes Merge(Attributes set, params Attribute[] attributes)
    {
        List<Attribute> attributeList = new();
        foreach (var attribute in set.Attribute)
        {
            attributeList.Add(attribute);
        }

        foreach (var attribute in attributes)
        {
            attributeList.Add(attribute);
        }

        return new Attributes() { Attribute = attributeList.ToArray() };
    }

    /// <summary>
    /// Wraps the Attribute objects in the Attributes object.
    /// </summary>
    /// <returns>The Attributes object containing the Attribute objects.</returns>
    internal static Attributes Wrap(params Attribute[] attributes)
    {
        // Copies the arguments into a new array of the same length, so calling with no arguments
        // gives the same empty result as GetEmptyAttributes.
        var plcOpenAttributes = new Attributes();
        plcOpenAttributes.Attribute = new Attribute[attributes.Length];
        for (var i = 0; i < attributes.Length; i++)
        {
            plcOpenAttributes.Attribute[i] = attributes[i];
        }

        return plcOpenAttributes;
    }
}
