/*
 * Walks the graph of PLCopen types reachable from one type in three ways: ContainsType reports
 * whether any reachable type bears one of a list of names, GetConsiderableTypesWithin gathers the
 * enums, aliases, structs, interfaces, function blocks, functions and programs it meets, and
 * GetDummyTypesWithin gathers AutoResolvedType placeholders. Each walk takes a caller-owned
 * HashSet that it fills with the composite types it has entered, which is what ends recursion on
 * cyclic graphs. Arrays, pointers, references, properties and methods are never added, only passed
 * through to their parts. Because entries persist, reusing a set across calls skips types an
 * earlier call already entered.
 */
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Calsavex.Compilers.PLCopen.Builders.Common.TypeOperationHelpers
{
    internal static class TypeSearching
    {
        /// <summary>
        /// Returns true as soon as one reachable type matches a name. The set keeps every composite
        /// entered so far after the call returns, whatever the result.
        /// </summary>
        public static bool ContainsType(IType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
        {
            // IAnyType is rejected before the name test, so it never matches even when its name is
            // in the list.
            if (type is IAnyType) return false;

            // Names compare ordinal and case-insensitive: a list holding "int" matches a type
            // named "INT". An empty list makes this test false everywhere, so the call walks the
            // whole reachable graph and returns false.
            if (typeNames.Any(t => t.Equals(type.Name, StringComparison.OrdinalIgnoreCase))) return true;

            // The set only short-circuits revisits of alias, struct, function block, interface, function
            // and program types, which is what stops recursive type graphs from looping; it is
            // checked after the name test so a revisited type can still match by name.
            if (structuredTypes.Contains(type)) return false;

            // Each branch fires only for its own kind of type, and the chain stops at the first
            // true. Aliases, functions and programs are added to the set inline; because the
            // Contains check above has already passed, that Add returns true and the walk goes on
            // into their parts.
            return
                type is IArrayType at && ContainsType(at.ElementType, typeNames, structuredTypes) ||
                type is IReferenceType rt && ContainsType(rt.ElementType, typeNames, structuredTypes) ||
                type is IPointerType pt && ContainsType(pt.ElementType, typeNames, structuredTypes) ||
                type is IStructType st && StructContainsType(st, typeNames, structuredTypes) ||
                type is IFunctionBlockType fbt && FbContainsType(fbt, typeNames, structuredTypes) ||
                type is IInterfaceType ift && IfaceContainsType(ift, typeNames, structuredTypes) ||
                type is IAliasType at2 && structuredTypes.Add(at2) && ContainsType(at2.TargetType, typeNames, structuredTypes) ||
                type is IMethodType mt && MethodContainsType(mt, typeNames, structuredTypes) ||
                type is IPropertyType ppt && ContainsType(ppt.ReturnType, typeNames, structuredTypes) ||
                type is IFunctionType ft && FunctionContainsType(ft, typeNames, structuredTypes) ||
                type is IProgramType prt && ProgramContainsType(prt, typeNames, structuredTypes);
        }

        /// <summary>
        /// Programs are searched through their variable blocks only; there is no return type to
        /// check.
        /// </summary>
        private static bool ProgramContainsType(IProgramType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
            => structuredTypes.Add(type) && VariableDefinitionsContainsType(type.VariableDefinitions, typeNames, structuredTypes);

        /// <summary>
        /// The return type is tested first, then every variable in every block.
        /// </summary>
        private static bool FunctionContainsType(IFunctionType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
            => structuredTypes.Add(type) && (ContainsType(type.ReturnType, typeNames, structuredTypes) || VariableDefinitionsContainsType(type.VariableDefinitions, typeNames, structuredTypes));

        /// <summary>
        /// Methods are not added to the set, so a method reached along two paths is searched twice;
        /// the walk ends through the types it leads into that are added.
        /// </summary>
        private static bool MethodContainsType(IMethodType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
            => ContainsType(type.ReturnType, typeNames, structuredTypes) || VariableDefinitionsContainsType(type.VariableDefinitions, typeNames, structuredTypes);

        /// <summary>
        /// Flattens all blocks into one sequence of definitions. Any stops at the first definition
        /// whose type matches, so later definitions stay unvisited and their types are not added to
        /// the set.
        /// </summary>
        private static bool VariableDefinitionsContainsType(IEnumerable<IVariableDefinitionsBlock> variableDefinitions, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
            => variableDefinitions.SelectMany(vdb => vdb.Definitions).Any(vd => ContainsType(vd.Type, typeNames, structuredTypes));

        private static bool StructContainsType(IStructType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
        {
            // The struct is added before its members are walked, so a member whose type leads back
            // to this struct returns false at the set check instead of recursing.
            structuredTypes.Add(type);

            // This walk reads StructMembers and does not follow Super itself, unlike the two
            // collectors below, which read DefinedStructMembers and then Super.
            return type.StructMembers.Any(m => ContainsType(m.Type, typeNames, structuredTypes));
        }

        private static bool FbContainsType(IFunctionBlockType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
        {
            structuredTypes.Add(type);

            // Only Members are searched; ImplementedInterfaces and Super are not followed by this
            // walk.
            return type.Members.Any(m => ContainsType(m.Type, typeNames, structuredTypes));
        }

        private static bool IfaceContainsType(IInterfaceType type, IEnumerable<string> typeNames, HashSet<IType> structuredTypes)
        {
            structuredTypes.Add(type);

            // Extends is not followed here; only the interface's own Members are searched.
            return type.Members.Any(m => ContainsType(m.Type, typeNames, structuredTypes));
        }

        /// <summary>
        /// Example: for an array of struct S whose one member has enum type E and whose Super is
        /// null, typesUnique ends as {S, E}; the array itself is not added. Types of kinds not
        /// listed below, such as elementary ones, add nothing.
        /// </summary>
        public static void GetConsiderableTypesWithin(IType type, HashSet<IType> typesUnique)
        {
            // Null parts, such as a missing return type, end this branch quietly, and a type
            // already in the set is not entered twice.
            if (type == null || type is IAnyType || typesUnique.Contains(type)) return;

            if (type is IArrayType aType)
            {
                GetConsiderableTypesWithin(aType.ElementType, typesUnique);
            }
            else if (type is IPointerType pType)
            {
                GetConsiderableTypesWithin(pType.ElementType, typesUnique);
            }
            else if (type is IReferenceType refType)
            {
                GetConsiderableTypesWithin(refType.ElementType, typesUnique);
            }
            else if (type is IPropertyType propT)
            {
                GetConsiderableTypesWithin(propT.ReturnType, typesUnique);
            }
            else if (type is IEnumType eType)
            {
                // Enums are leaves: they are recorded and nothing inside them is walked.
                typesUnique.Add(eType);
            }
            else if (type is IAliasType tRefT)
            {
                // The alias is added before its target is followed, so an alias chain that loops
                // back to itself stops at the set check.
                if (typesUnique.Add(tRefT))
                {
                    GetConsiderableTypesWithin(tRefT.TargetType, typesUnique);
                }
            }
            else if (type is IStructType strType)
            {
                // Adding the struct before its members means a member that leads back to this
                // struct, directly or through other types, returns at the set check.
                if (typesUnique.Add(type))
                {
                    foreach (IStructMember mem in strType.DefinedStructMembers)
                    {
                        GetConsiderableTypesWithin(mem.Type, typesUnique);
                    }

                    // The base struct is walked as a type of its own, so it is added too and its
                    // own DefinedStructMembers are gathered.
                    if (strType.Super != null)
                    {
                        GetConsiderableTypesWithin(strType.Super, typesUnique);
                    }
                }
            }
            else if (type is IInterfaceType @if)
            {
                if (typesUnique.Add(type))
                {
                    foreach (IMember inMem in @if.Members)
                    {
                        GetConsiderableTypesWithin(inMem.Type, typesUnique);
                    }

                    // Extended interfaces are walked as whole types, so each is added to the set
                    // along with whatever its members reach.
                    foreach (IInterfaceType inIface in @if.Extends)
                    {
                        GetConsiderableTypesWithin(inIface, typesUnique);
                    }
                }
            }
            else if (type is IFunctionBlockType fbType)
            {
                if (typesUnique.Add(type))
                {
                    foreach (IMember fbMem in fbType.Members)
                    {
                        GetConsiderableTypesWithin(fbMem.Type, typesUnique);
                    }

                    // Implemented interfaces and the base block are walked after the members, and
                    // each is added to the set in its own right.
                    foreach (IInterfaceType inIface in fbType.ImplementedInterfaces)
                    {
                        GetConsiderableTypesWithin(inIface, typesUnique);
                    }

                    if (fbType.Super != null)
                    {
                        GetConsiderableTypesWithin(fbType.Super, typesUnique);
                    }
                }
            }
            else if(type is IMethodType method)
            {
                // Methods are not added to the set; only the types of their variables and their
                // return type are gathered, and a method reached twice is walked twice.
                foreach (IVariableDefinition vd in method.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                {
                    GetConsiderableTypesWithin(vd.Type, typesUnique);
                }

                GetConsiderableTypesWithin(method.ReturnType, typesUnique);
            }
            else if (type is IFunctionType function)
            {
                if (typesUnique.Add(type))
                {
                    foreach (IVariableDefinition vd in function.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                    {
                        GetConsiderableTypesWithin(vd.Type, typesUnique);
                    }

                    GetConsiderableTypesWithin(function.ReturnType, typesUnique);
                }
            }
            else if (type is IProgramType program)
            {
                // Programs have no return type, so only their variable types are walked.
                if (typesUnique.Add(type))
                {
                    foreach (IVariableDefinition vd in program.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                    {
                        GetConsiderableTypesWithin(vd.Type, typesUnique);
                    }
                }
            }
        }

        /// <summary>
        /// Collects every AutoResolvedType reachable from type into dummyTypes. typesUnique marks
        /// the aliases, structs, interfaces, function blocks, functions and programs already walked and is shared across
        /// calls; placeholders themselves are only added to dummyTypes.
        /// </summary>
        public static void GetDummyTypesWithin(IType type, HashSet<Calsavex.Compilers.Implementations.PLCopen.Types.AutoResolvedType> dummyTypes, HashSet<IType> typesUnique)
        {
            // Placeholders are never added to typesUnique, so this check does not skip one;
            // dummyTypes, being a set, keeps each placeholder once however many paths reach it.
            if (type == null || type is IAnyType || typesUnique.Contains(type)) return;

            // The placeholder test comes before every structural branch, so a placeholder is
            // collected as a leaf and nothing inside it is walked.
            if (type is Calsavex.Compilers.Implementations.PLCopen.Types.AutoResolvedType dummyType)
            {
                dummyTypes.Add(dummyType);
            }
            else if (type is IArrayType aType)
            {
                // Container types pass straight through to their element type. Enums and
                // elementary types match no branch here and contribute nothing.
                GetDummyTypesWithin(aType.ElementType, dummyTypes, typesUnique);
            }
            else if (type is IPointerType pType)
            {
                GetDummyTypesWithin(pType.ElementType, dummyTypes, typesUnique);
            }
            else if (type is IReferenceType refType)
            {
                GetDummyTypesWithin(refType.ElementType, dummyTypes, typesUnique);
            }
            else if (type is IPropertyType propT)
            {
                GetDummyTypesWithin(propT.ReturnType, dummyTypes, typesUnique);
            }
            else if (type is IAliasType tRefT)
            {
                if (typesUnique.Add(type))
                {
                    GetDummyTypesWithin(tRefT.TargetType, dummyTypes, typesUnique);
                }
            }
            else if (type is IStructType strType)
            {
                // Structs add no entry to dummyTypes themselves; only placeholders found among
                // their members and their base are gathered.
                if (typesUnique.Add(type))
                {
                    foreach (IStructMember mem in strType.DefinedStructMembers)
                    {
                        GetDummyTypesWithin(mem.Type, dummyTypes, typesUnique);
                    }

                    if (strType.Super != null)
                    {
                        GetDummyTypesWithin(strType.Super, dummyTypes, typesUnique);
                    }
                }
            }
            else if (type is IInterfaceType @if)
            {
                if (typesUnique.Add(type))
                {
                    foreach (IMember inMem in @if.Members)
                    {
                        GetDummyTypesWithin(inMem.Type, dummyTypes, typesUnique);
                    }

                    foreach (IInterfaceType inIface in @if.Extends)
                    {
                        GetDummyTypesWithin(inIface, dummyTypes, typesUnique);
                    }
                }
            }
            else if (type is IFunctionBlockType fbType)
            {
                if (typesUnique.Add(type))
                {
                    foreach (IMember fbMem in fbType.Members)
                    {
                        GetDummyTypesWithin(fbMem.Type, dummyTypes, typesUnique);
                    }

                    foreach (IInterfaceType inIface in fbType.ImplementedInterfaces)
                    {
                        GetDummyTypesWithin(inIface, dummyTypes, typesUnique);
                    }

                    if (fbType.Super != null)
                    {
                        GetDummyTypesWithin(fbType.Super, dummyTypes, typesUnique);
                    }
                }
            }
            else if (type is IMethodType method)
            {
                foreach (IVariableDefinition vd in method.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                {
                    GetDummyTypesWithin(vd.Type, dummyTypes, typesUnique);
                }

                GetDummyTypesWithin(method.ReturnType, dummyTypes, typesUnique);
            }
            else if (type is IFunctionType function)
            {
                // Functions and programs are marked before their parts are walked, so a function whose
                // variables lead back to itself stops at the set check.
                if (typesUnique.Add(type))
                {
                    foreach (IVariableDefinition vd in function.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                    {
                        GetDummyTypesWithin(vd.Type, dummyTypes, typesUnique);
                    }

                    GetDummyTypesWithin(function.ReturnType, dummyTypes, typesUnique);
                }
            }
            else if (type is IProgramType program)
            {
                if (typesUnique.Add(type))
                {
                    // Program variables are the only part of a program walked, since programs have
                    // no return type.
                    foreach (IVariableDefinition vd in program.VariableDefinitions.SelectMany(vdb => vdb.Definitions))
                    {
                        GetDummyTypesWithin(vd.Type, dummyTypes, typesUnique);
                    }
                }
            }
        }
    }
}
