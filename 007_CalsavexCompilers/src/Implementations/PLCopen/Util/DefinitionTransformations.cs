/*
 * Turns blocks of variable definitions into argument and member descriptions. Each definition
 * takes its direction, visibility and read-only flag from the block it sits in, so all variables
 * of one block map the same way. Both results are lazy LINQ sequences, so mapping errors appear
 * only when they are enumerated.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Pous.Common;
using Calsavex.Compilers.Implementations.PLCopen.Types.Minor;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Calsavex.Compilers.Implementations.PLCopen.Util
{
    internal static class DefinitionTransformations
    {
        /// <summary>
        /// Local and External blocks are filtered out before mapping, so only the remaining blocks
        /// reach ArgumentTypeFromDefinition. A remaining block that is not InOut, Output or Input
        /// throws NotSupportedException during enumeration, not when this method is called.
        /// </summary>
        public static IEnumerable<IArgument> GetArguments(this IEnumerable<IVariableDefinitionsBlock> definitions)
        {
            return definitions
                .Where(varDef => varDef.Type != DefinitionType.Local && varDef.Type != DefinitionType.External)
                .SelectMany(varDef => varDef.Definitions.Select(def => new Argument(def.Name, def.Type, ArgumentTypeFromDefinition(varDef))));
        }

        private static ArgumentType ArgumentTypeFromDefinition(IVariableDefinitionsBlock definitions) => definitions.Type switch {
            DefinitionType.InOut => ArgumentType.InOut,
            DefinitionType.Output => ArgumentType.Output,
            DefinitionType.Input => ArgumentType.Input,
            _ => throw new NotSupportedException()
        };

        /// <summary>
        /// Unlike GetArguments, this keeps every block, including Local and External ones, and
        /// gives each definition a member.
        /// </summary>
        public static IEnumerable<IMember> GetVariableDefinitionMembers(this IEnumerable<IVariableDefinitionsBlock> definitions)
        {
            return definitions.SelectMany(
                varDefs => varDefs.Definitions.Select(def =>
                    new Member(
                        def.Name,
                        def.Type,
                        AccessabilityFromDefinition(varDefs),
                        IsReadonlyFromDefinition(varDefs))
                )
            );
        }

        /// <summary>
        /// External and Local variables become protected members, and every other block type
        /// becomes public.
        /// </summary>
        private static Accessability AccessabilityFromDefinition(IVariableDefinitionsBlock definitions) => definitions.Type switch
        {
            DefinitionType.External => Accessability.Protected,
            DefinitionType.Local => Accessability.Protected,
            _ => Accessability.Public
        };

        /// <summary>
        /// A member is read-only only when its block is Input and its option is not Constant.
        /// </summary>
        private static bool IsReadonlyFromDefinition(IVariableDefinitionsBlock definitions) =>
            definitions.Option != DefinitionOption.Constant &&
            definitions.Type == DefinitionType.Input;
    }
}
