/*
 * Holds one driver mapping entry: a connection point id with the type and id of its mapping item,
 * plus a short and a full PLC name, which can only be set at creation.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;


namespace Bridelor.CodeGeneration.Plc.Helper
{
    internal class CodeGenDriverMappingInfo
    {
        internal  string PlcName
        {
            get;init;
        }
        internal string FullPlcName
        {
            get;init;
        }

        public FunctionConnectionPointId ConnectionPointId
        {
            get; set; }
        public FunctionConnectionPointMappingItemType MappingItemType
        {
            get; set; }
        public FunctionConnectionPointMappingItemId MappingItemId
        {
            get; set; }
    }
}
