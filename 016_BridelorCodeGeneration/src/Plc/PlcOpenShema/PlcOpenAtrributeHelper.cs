/*
 * Builds PLCopen model Attribute and Attributes objects as name/value pairs that mark symbol
 * access, qualified-only, init-on-online-change and input-constant settings for generated PLC
 * code. A PlcAccessAttribute value picks between plain "symbol" pairs and "OPC.UA.DA" pairs.
 * Single attributes are grouped into Attributes holders by fixed arrays, by Wrap or by Merge.
 * Every call builds new holder objects, and the class keeps no state.
 */
using System;
using System.Collections.Generic;
using Calsavex.PlcOpen.Shema.PlcOpenModelExtension;
using Attribute = Calsavex.PlcOpen.Shema.PlcOpenModelExtension.Attribute;

namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    internal static class PlcOpenAtrributeHelper
    {
        /// <summary>
        /// Both Twincat values, including the read-only SymbolReadOpcTwincat, map to OPC.UA.DA=1.
        /// Every other value, NoAttribute and the ADS values included, falls through to
        /// symbol=readwrite, and nothing is rejected here.
        /// </summary>
        private static Attribute GetAttributeSymbolReadWrite(PlcAccessAttribute plcAccessAttribute)
        {
            if (plcAccessAttribute == PlcAccessAttribute.SymbolReadWriteOpcTwincat || plcAccessAttribute == PlcAccessAttribute.SymbolReadOpcTwincat)
            {
                return (GetAttributeSymbolReadWriteTwincatOpc());
            }
            return (GetAttributeSymbolReadWriteDefault());
        }

        private static Attribute GetAttributeSymbolReadWriteDefault()
        {
            return CreateAttribute("symbol", "readwrite");
        }

        private static Attribute GetAttributeSymbolReadWriteTwincatOpc()
        {
            return CreateAttribute("OPC.UA.DA", "1");
        }
        /// <summary>
        /// This mirrors the read-write selector: the two Twincat values give OPC.UA.DA=1, and any
        /// other value gives symbol=read.
        /// </summary>
        internal static Attribute GetAttributeSymbolRead(PlcAccessAttribute plcAccessAttribute)
        {
            if (plcAccessAttribute == PlcAccessAttribute.SymbolReadWriteOpcTwincat || plcAccessAttribute == PlcAccessAttribute.SymbolReadOpcTwincat)
            {
                return (GetAttributeSymbolReadTwincatOpc());
            }
            return (GetAttributeSymbolReadDefault());
        }

        private static Attribute GetAttributeSymbolReadDefault()
        {
            return CreateAttribute("symbol", "read");
        }

        private static Attribute GetAttributeSymbolReadTwincatOpc()
        {
            return CreateAttribute("OPC.UA.DA", "1");
        }

        /// <summary>
        /// Only the ConfigStructure case of GetAttributesSymbolAccess reaches this marker.
        /// </summary>
        private static Attribute GetAttributeSymbolReadStructuredTypeTwincatOpc()
        {
            return CreateAttribute("OPC.UA.DA.StructuredType", "1");
        }
        /// <summary>
        /// The order is fixed, with qualified_only first and symbol=none second.
        /// </summary>
        private static Attributes GetAttributesArrayQualifiedOnlyAndSymbolNone()
        {
            return new Attributes { Attribute = new Attribute[] { GetAttributeQualifiedOnly(), GetAttributeSymbolNone() } };
        }

        /// <summary>
        /// The attribute carries a name only, and no Value is assigned.
        /// </summary>
        internal static Attribute GetAttributeInitOnOnlineChange()
        {
            return CreateAttribute("init_on_onlchange");
        }

        internal static Attribute GetAttributeQualifiedOnly()
        {
            return CreateAttribute("qualified_only");
        }

        internal static Attribute GetAttributeSymbolNone()
        {
            return CreateAttribute("symbol", "none");
        }
        internal static Attributes GetAttributesWithInputConstant()
        {
            // Unlike the name-only attributes, input_constant gets an explicit empty-string Value.
            return new Attributes { Attribute = new Attribute[] { CreateAttribute("input_constant", string.Empty) } };
        }

        internal static Attributes GetAttributesArraySymbolAccessNone()
        {
            return new Attributes { Attribute = new Attribute[] { GetAttributeSymbolNone() } };
        }

        /// <summary>
        /// qualified_only always comes first. For example, SymbolReadWriteOpcDefault yields
        /// [qualified_only, symbol=readwrite], and SymbolReadWriteOpcTwincat yields
        /// [qualified_only, OPC.UA.DA=1].
        /// </summary>
        internal static Attributes GetAttributesArrayQualifiedOnlyAndSymbol(PlcAccessAttribute plcAccessAttribute)
        {
            return new Attributes { Attribute = new Attribute[] { GetAttributeQualifiedOnly(), GetAttributeSymbolReadWrite(plcAccessAttribute) } };
        }

        internal static Attributes GetAttributesArrayQualifiedOnlyAndSymbolRead(PlcAccessAttribute plcAccessAttribute)
        {
            return new Attributes { Attribute = new Attribute[] { GetAttributeQualifiedOnly(), GetAttributeSymbolRead(plcAccessAttribute) } };
        }

        internal static Attributes GetAttributesArrayQualifiedOnly()
        {
            return new Attributes { Attribute = new Attribute[] { GetAttributeQualifiedOnly() } };
        }
        /// <summary>
        /// Maps each listed access kind to zero or one attribute. Unlike the selectors above, this
        /// switch keeps read and readwrite apart for the default kinds. NoAttribute and both ADS
        /// kinds give an empty array rather than no holder. Any value not listed throws
        /// ArgumentException.
        /// </summary>
        internal static Attributes GetAttributesSymbolAccess(PlcAccessAttribute plcAccessAttribute)
        {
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
                _ => throw new ArgumentException($"Value {plcAccessAttribute} is not supported in {nameof(GetAttributesSymbolAccess)}."),
            };
        }

        /// <summary>
        /// An empty array, rather than an unset one, lets callers such as Merge loop over the
        /// result without a special case.
        /// </summary>
        private static Attributes GetEmptyAttributes()
        {
            return new Attributes() { Attribute = System.Array.Empty<Calsavex.PlcOpen.Shema.PlcOpenModelExtension.Attribute>() };
        }

        internal static Attribute CreateAttribute(string name, string value)
        {
            return new Attribute() { Name = name, Value = value };
        }

        private static Attribute CreateAttribute(string name)
        {
            return new Attribute() { Name = name };
        }

        /// <summary>
        /// Copies the entries of set first and then the extra attributes, in argument order, into a
        /// new holder; set itself is left unchanged. Duplicates are kept. For example, merging
        /// [qualified_only] with init_on_onlchange gives [qualified_only, init_on_onlchange]. The
        /// loop needs set.Attribute to be a non-null array.
        /// </summary>
        internal static Attributes Merge(Attributes set, params Attribute[] attributes)
        {
            List<Attribute> list = new List<Attribute>();
            foreach (Attribute a in set.Attribute)
            {
                list.Add(a);
            }
            foreach (Attribute item in attributes)
            {
                list.Add(item);
            }
            return new Attributes { Attribute = list.ToArray() };
        }

        /// <summary>
        /// Copies the argument references into a fresh array of the same length, so the attribute
        /// objects themselves are shared, not cloned. Calling it with no arguments gives an empty
        /// array.
        /// </summary>
        internal static Attributes Wrap(params Attribute[] attributes)
        {
            Attributes attributes1 = new Attributes();
            attributes1.Attribute = new Attribute[attributes.Length];
            for (int i = 0; i < attributes.Length; i++)
            {
                attributes1.Attribute[i] = attributes[i];
            }
            return attributes1;
        }
    }
}
