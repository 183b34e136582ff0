/*
 * Describes a named collection of PLC variables with an id. Implementations can turn it into a
 * varList shaped by the code-generation settings, into a VarInfo list, or into code text.
 */
using Calsavex.PlcOpen.Definition;
using Bridelor.CodeGeneration.Plc.Helper;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;

namespace Bridelor.CodeGeneration.Plc.PlcOpenProject
{
    public interface IPlcVariableCollection
    {
        public Guid Id { get; }
        public String Name { get; }
        internal varList ToVarList(CodeGenSettings settings);
        internal List<VarInfo> ToVarInfoList();
        public String ToCodeAsText();
    }
}
