/*
 * Lists the PLC access attribute choices. The OPC variants are numbered in the 1000s and the ADS
 * variants in the 2000s.
 */
namespace Bridelor.CodeGeneration.Plc.PlcOpenShema
{
    public enum PlcAccessAttribute
    {
        None = 100,
        SymbolReadAds = 2100,
        SymbolReadOpcDefault = 1100,
        SymbolReadOpcTwincat = 1200,
        SymbolReadWriteAds = 2200,
        SymbolReadWriteOpcDefault = 1300,
        SymbolReadWriteOpcTwincat = 1400,
        ConfigStructure = 10000,
        /// <summary>
        /// Its value is zero, so a PlcAccessAttribute that has not been set holds NoAttribute
        /// rather than None.
        /// </summary>
        NoAttribute = 0,
    }
}
