/*
 * Converts a struct DTO into a PLCopen struct data type builder. Each variable of the DTO becomes
 * a VarInfo through VarInfoFactory, in DTO order, inside a single variable list, and the given
 * version is stamped on the builder.
 */
using Bridelor.CodeGeneration.Plc.PlcOpenProject;
using Bridelor.CodeGeneration.Plc.PlcOpenShema;
using Bridelor.Project.Model.Dto;

namespace Bridelor.CodeGeneration.Plc.Function
{
    internal static class FunctionStructConverter
    {
        internal static DataTypeBuilder GenerateTemplatePouBuilder(FunctionStructDto value, Version versionGarreZa)
        {
            var builder = DataTypeBuilder.Struct(value.Name);
            builder.AddVariableDeclaration(CreateVarDefinitions(value));
            builder.SetVersionInfo(versionGarreZa);

            return builder;
        }

        private static VariableListBuilder CreateVarDefinitions(FunctionStructDto fStruct)
        {
            // Struct members do not belong to a POU interface section, so the list's interface
            // type is None.
            var varList = VariableListBuilder.New().SetInterfaceType(PouInterfaceType.None);

            foreach (var variable in fStruct.Variables)
            {
                var varInfo = VarInfoFactory.Create(variable);
                varList.AddVariable(varInfo);
            }

            return varList;
        }
    }
}
