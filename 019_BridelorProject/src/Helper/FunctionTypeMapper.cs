/*
 * Translates the connection data types used on function connections into the two PLCopen type
 * enumerations, through two fixed tables that Map and MapToPlcOpen read directly. Both tables send
 * STRING to WSTRING, and only the item-choice table has an entry for derived, so Map(derived)
 * throws KeyNotFoundException while MapToPlcOpen(derived) returns ItemChoiceType1.derived.
 */
using System.Collections.Generic;
using Calsavex.PlcOpen.Definition;
using Calsavex.PlcOpen.Types;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Helper
{
    public static class FunctionTypeMapper
    {
        /// <summary>
        /// Source for Map. Each listed type maps to the PLCopen member of the same name except
        /// STRING, which becomes WSTRING; keys absent here, derived among them, have no simple-type
        /// equivalent and make Map throw.
        /// </summary>
        internal static readonly Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes> CompatiblePlcTypes = new Dictionary<FunctionConnectionDataTypes, PlcOpenSimpleDataTypes>()
        {
            { FunctionConnectionDataTypes.BYTE, PlcOpenSimpleDataTypes.BYTE },
            { FunctionConnectionDataTypes.INT, PlcOpenSimpleDataTypes.INT },
            { FunctionConnectionDataTypes.DINT, PlcOpenSimpleDataTypes.DINT },
            { FunctionConnectionDataTypes.REAL, PlcOpenSimpleDataTypes.REAL },
            { FunctionConnectionDataTypes.LREAL, PlcOpenSimpleDataTypes.LREAL },
            { FunctionConnectionDataTypes.SINT, PlcOpenSimpleDataTypes.SINT },
            { FunctionConnectionDataTypes.USINT, PlcOpenSimpleDataTypes.USINT },
            { FunctionConnectionDataTypes.UINT, PlcOpenSimpleDataTypes.UINT },
            { FunctionConnectionDataTypes.UDINT, PlcOpenSimpleDataTypes.UDINT },
            { FunctionConnectionDataTypes.LINT, PlcOpenSimpleDataTypes.LINT },
            { FunctionConnectionDataTypes.ULINT, PlcOpenSimpleDataTypes.ULINT },
            { FunctionConnectionDataTypes.TIME, PlcOpenSimpleDataTypes.TIME },
            { FunctionConnectionDataTypes.STRING, PlcOpenSimpleDataTypes.WSTRING },
            { FunctionConnectionDataTypes.BOOL, PlcOpenSimpleDataTypes.BOOL },
            { FunctionConnectionDataTypes.WORD, PlcOpenSimpleDataTypes.WORD },
            { FunctionConnectionDataTypes.DWORD, PlcOpenSimpleDataTypes.DWORD }
        };
        
        /// <summary>
        /// Source for MapToPlcOpen: the same pairs as CompatiblePlcTypes plus derived, which maps
        /// to itself. A connection type added to only one of the two tables makes the other mapper
        /// throw for it.
        /// </summary>
        internal static readonly Dictionary<FunctionConnectionDataTypes, ItemChoiceType1> CompatibleItemChoiceTypes = new Dictionary<FunctionConnectionDataTypes, ItemChoiceType1>()
        {
            { FunctionConnectionDataTypes.BYTE, ItemChoiceType1.BYTE },
            { FunctionConnectionDataTypes.INT, ItemChoiceType1.INT },
            { FunctionConnectionDataTypes.DINT, ItemChoiceType1.DINT },
            { FunctionConnectionDataTypes.REAL, ItemChoiceType1.REAL },
            { FunctionConnectionDataTypes.LREAL, ItemChoiceType1.LREAL },
            { FunctionConnectionDataTypes.SINT, ItemChoiceType1.SINT },
            { FunctionConnectionDataTypes.USINT, ItemChoiceType1.USINT },
            { FunctionConnectionDataTypes.UINT, ItemChoiceType1.UINT },
            { FunctionConnectionDataTypes.UDINT, ItemChoiceType1.UDINT },
            { FunctionConnectionDataTypes.LINT, ItemChoiceType1.LINT },
            { FunctionConnectionDataTypes.ULINT, ItemChoiceType1.ULINT },
            { FunctionConnectionDataTypes.TIME, ItemChoiceType1.TIME },
            { FunctionConnectionDataTypes.STRING, ItemChoiceType1.WSTRING },
            { FunctionConnectionDataTypes.BOOL, ItemChoiceType1.BOOL },
            { FunctionConnectionDataTypes.WORD, ItemChoiceType1.WORD },
            { FunctionConnectionDataTypes.DWORD, ItemChoiceType1.DWORD },
            { FunctionConnectionDataTypes.derived, ItemChoiceType1.derived }
        };
        
        
        
        /// <summary>
        /// Plain indexer lookup with no fallback: INT returns PlcOpenSimpleDataTypes.INT, STRING
        /// returns WSTRING, and derived or any unlisted value throws KeyNotFoundException.
        /// </summary>
        public static PlcOpenSimpleDataTypes Map(FunctionConnectionDataTypes connectionDataType)
        {
            return CompatiblePlcTypes[connectionDataType];
        }

        /// <summary>
        /// Same indexer lookup against CompatibleItemChoiceTypes, so derived succeeds here and only
        /// values missing from that table throw KeyNotFoundException.
        /// </summary>
        public static ItemChoiceType1 MapToPlcOpen(FunctionConnectionDataTypes connectionDataType)
        {
            return CompatibleItemChoiceTypes[connectionDataType];
        }
    }
}
