/*
 * Replaces types by name throughout a PLCopen type graph. Replacement is the entry point. It first
 * looks up the upper-cased type name in the context's ReplaceValues map. Failing that, it switches
 * on the kind of type and rebuilds composite types, replacing their element, member, variable,
 * method and property types recursively. Enums, aliases, unions, structs, function blocks,
 * interfaces, functions and programs are stored by upper-cased name in the context's
 * AlreadyReplaced map once built, so later references in the same context get that same instance.
 * The ReplaceWithin methods instead overwrite the parts of an existing concrete type in place.
 */
using System.Collections.Generic;
using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders.Common.TypeOperationHelpers
{
	internal static class TypeReplacement
	{
		/// <summary>
		/// Example: with ReplaceValues mapping "T" to INT, a type named "t" returns INT at once,
		/// because names are upper-cased before the lookup. A pointer to T becomes a new
		/// PointerType over INT, provided the pointer's own name is not a key.
		/// </summary>
		public static IType Replacement(IType type, ReplaceContext context)
		{
			if (context.ReplaceValues.TryGetValue(type.Name.ToUpper(), out var replacedType))
			{
				return replacedType;
			}

			// This check comes first, so a type that is also of a later kind still comes back
			// unchanged here.
			if (type is IAnyType)
			{
				return type;
			}
			else if (type is IArrayType arrayType && type is not StringType)
			{
				// String types are excluded from this branch and fall through to the later checks.
				// The dimensions are reused as they are; only the element type is replaced.
				return new ArrayType(arrayType.Dimensions, Replacement(arrayType.ElementType, context));
			}
			else if (type is IReferenceType refType)
			{
				return new ReferenceType(Replacement(refType.ElementType, context));
			}
			else if (type is IPointerType pointerType)
			{
				return new PointerType(Replacement(pointerType.ElementType, context));
			}
			else if (type is IEnumType enumType)
			{
				return EnumReplacement(enumType, context);
			}
			else if (type is IAliasType aliasType)
			{
				return AliasReplacement(aliasType, context);	
			}
			else if (type is IUnionType unionType)
			{
				return UnionReplacement(unionType, context);
			}
			else if (type is IStructType structType)
			{
				return StructReplacement(structType, context);
			}
			else if (type is IFunctionBlockType fbType)
			{
				return FbReplacement(fbType, context);
			}
			else if (type is IInterfaceType ifaceType)
			{
				return InterfaceReplacement(ifaceType, context);
			}
			else if (type is IFunctionType functionType)
			{
				return FunctionReplacement(functionType, context);
			}
			else if (type is IProgramType programType)
			{
				return ProgramReplacement(programType, context);
			}
			else
			{
				// Any other kind comes back as the same instance, not a copy.
				return type;
			}
		}

		private static IType EnumReplacement(IEnumType type, ReplaceContext context)
		{
			// The cache check uses the upper-cased name, so a second reference to this enum in the
			// same context returns the instance built the first time.
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var replacedValue))
			{
				return replacedValue;
			}

			IType retVal;
			// Base type, members and initial member are passed on unchanged; only the instance is
			// new. Any enum that is not IEnumType<long> must be IEnumType<ulong>, or the cast
			// below throws InvalidCastException.
			if (type is IEnumType<long> longEnum)
			{
				retVal = new EnumType<long>(longEnum.Name, longEnum.BaseType, longEnum.Members, longEnum.InitialMember);
			}
			else
			{
				var ulongEnum = (IEnumType<ulong>)type;
				retVal = new EnumType<ulong>(ulongEnum.Name, ulongEnum.BaseType, ulongEnum.Members, ulongEnum.InitialMember);
			}

			// Dictionary.Add throws on an existing key, so this relies on nothing having stored
			// the same name since the lookup above.
			context.AlreadyReplaced.Add(type.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IType AliasReplacement(IAliasType type, ReplaceContext context)
		{
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var replacedValue))
			{
				return replacedValue;
			}

			// The alias keeps its name; only the target type goes through Replacement.
			var retVal = new AliasType(type.Name, Replacement(type.TargetType, context));
			context.AlreadyReplaced.Add(type.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IType UnionReplacement(IUnionType type, ReplaceContext context)
		{
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var alreadyReplaced))
			{
				return alreadyReplaced;
			}

			// Each member keeps its name and initial value and gets its type replaced. Select is
			// deferred, so these Replacement calls run only when the member sequence is
			// enumerated.
			var retVal = new UnionType(type.Name, type.DefinedStructMembers.Select(m => new StructMember(m.Name, Replacement(m.Type, context), m.InitialValue)));
			context.AlreadyReplaced.Add(type.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IFunctionType FunctionReplacement(IFunctionType type, ReplaceContext context)
		{
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var alreadyReplaced))
			{
				// The cache holds every kind under its name alone, so this cast assumes the cached
				// entry for this name is a function.
				return (IFunctionType)alreadyReplaced;
			}

			var retVal = new FunctionType(type.Name, Replacement(type.ReturnType, context), DefinitionsReplacement(type.VariableDefinitions, context));
			context.AlreadyReplaced.Add(retVal.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IProgramType ProgramReplacement(IProgramType type, ReplaceContext context)
		{
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var alreadyReplaced))
			{
				return (IProgramType)alreadyReplaced;
			}

			var retVal = new ProgramType(type.Name, DefinitionsReplacement(type.VariableDefinitions, context));
			context.AlreadyReplaced.Add(retVal.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IStructType StructReplacement(IStructType type, ReplaceContext context)
		{
			if (context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var alreadyReplaced))
			{
				return (IStructType)alreadyReplaced;
			}

			var members = type.DefinedStructMembers.Select(m => new StructMember(m.Name, Replacement(m.Type, context), m.InitialValue));
			// The parent is resolved through StructReplacement directly. ReplaceValues is not
			// consulted for it, but the cache is, so sibling structs with the same parent share
			// one new parent instance.
			var extends = type.Super != null ? StructReplacement(type.Super, context) : null;
			// The rebuilt struct always gets PackMode.Default.
			var retVal = new StructType(type.Name, members, extends, PackMode.Default);
			context.AlreadyReplaced.Add(retVal.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IFunctionBlockType FbReplacement(IFunctionBlockType type, ReplaceContext context)
		{
			if(context.AlreadyReplaced.TryGetValue(type.Name.ToUpper(), out var alreadyReplaced))
			{
				return (IFunctionBlockType)alreadyReplaced;

			}
			// Methods, properties, parent, variable blocks and interfaces are all replaced before
			// the new block is cached. Visibility, finality and abstractness are copied as they
			// are.
			var methods = MethodsReplacement(type.DefinedMethods, context);
			var properties = PropertyReplacement(type.DefinedProperties, context);
			var super = type.Super == null ? null : FbReplacement(type.Super, context);
			var varDefinitions = DefinitionsReplacement(type.DefinedVariableDefinitions, context);
			var interfaces = InterfacesReplacement(type.DefinedImplementedInterfaces, context);

			var retVal = new FunctionBlockType(type.Name, type.Visibility, varDefinitions, methods, properties, super, interfaces, type.IsFinal, type.IsAbstract);
			context.AlreadyReplaced.Add(type.Name.ToUpper(), retVal);
			return retVal;
		}

		private static IEnumerable<IMethodType> MethodsReplacement(IEnumerable<IMethodType> methods, ReplaceContext context) => methods.Select(m => MethodReplacement(m, context));
		/// <summary>
		/// Methods are not cached. Each call builds a new MethodType with its return type and every
		/// variable block replaced, keeping the name and the abstract flag.
		/// </summary>
		public static IMethodType MethodReplacement(IMethodType method, ReplaceContext context)
		{
			return new MethodType
			(
				method.Name, 
				Replacement(method.ReturnType, context), 
				method.IsAbstract, 
				DefinitionsReplacement(method.VariableDefinitions, context)
			);
		}

		private static IEnumerable<IPropertyType> PropertyReplacement(IEnumerable<IPropertyType> properties, ReplaceContext context) => properties.Select(p => PropertyReplacement(p, context));
		/// <summary>
		/// Properties are not cached. Only the return type is replaced; accessibility, getter and
		/// setter flags and abstractness are copied.
		/// </summary>
		public static IPropertyType PropertyReplacement(IPropertyType property, ReplaceContext context)
		{
			return new PropertyType
			(
				property.Name,
				Replacement(property.ReturnType, context),
				property.Accessability,
				property.HasGetter,
				property.HasSetter,
				property.IsAbstract
			);
		}

		private static IEnumerable<IVariableDefinitionsBlock> DefinitionsReplacement(IEnumerable<IVariableDefinitionsBlock> definitionsBlocks, ReplaceContext context) => definitionsBlocks.Select(db => DefinitionReplacement(db, context));
		private static IVariableDefinitionsBlock DefinitionReplacement(IVariableDefinitionsBlock definitionsBlock, ReplaceContext context)
		{
			// Keeps the block's kind and option and replaces the type of each variable in it.
			return new VariableDefinitionsBlock(definitionsBlock.Type, definitionsBlock.Option, VarDefinitionsReplacement(definitionsBlock.Definitions, context));
		}
		private static IEnumerable<IVariableDefinition> VarDefinitionsReplacement(IEnumerable<IVariableDefinition> definitions, ReplaceContext context) => definitions.Select(def => VarDefinitionReplacement(def, context));
		private static IVariableDefinition VarDefinitionReplacement(IVariableDefinition definition, ReplaceContext context)
		{
			// Initial value, constant flag and IO address are copied unchanged; only the declared
			// type goes through Replacement.
			return new VariableDefinition(definition.Name, Replacement(definition.Type, context), definition.InitialValue, definition.IsConstant, definition.IOAddress);
		}

		private static IEnumerable<IInterfaceType> InterfacesReplacement(IEnumerable<IInterfaceType> ifaces, ReplaceContext context) => ifaces.Select(iface => InterfaceReplacement(iface, context));
		private static IInterfaceType InterfaceReplacement(IInterfaceType iface, ReplaceContext context)
		{
			// Interfaces share the cache with the other named kinds, so an interface reached
			// through several function blocks or extends lists is rebuilt only once per context.
			if (context.AlreadyReplaced.TryGetValue(iface.Name.ToUpper(), out var alreadyReplaced))
			{
				return (IInterfaceType)alreadyReplaced;
			}

			var retVal = new InterfaceType
			(
				iface.Name,
				MethodsReplacement(iface.DefinedMethods, context),
				PropertyReplacement(iface.DefinedProperties, context),
				InterfacesReplacement(iface.Extends, context)
			);

			context.AlreadyReplaced.Add(retVal.Name.ToUpper(), retVal);
			return retVal;
		}

		/// <summary>
		/// Unlike the methods above, the ReplaceWithin methods change the given instance rather
		/// than building a new one. The values they assign are LINQ Select sequences, whose
		/// Replacement calls run when those sequences are enumerated.
		/// </summary>
		public static void ReplaceWithinProgram(ProgramType type, ReplaceContext context) => type.VariableDefinitions = DefinitionsReplacement(type.VariableDefinitions, context);
		public static void ReplaceWithinFunction(FunctionType type, ReplaceContext context) 
		{
			// The return type is replaced as well as the variable blocks, using the same lookup
			// and cache as everywhere else.
			type.ReturnType = Replacement(type.ReturnType, context);
			type.VariableDefinitions = DefinitionsReplacement(type.VariableDefinitions, context);
		}
		public static void ReplaceWithinMethod(MethodType type, ReplaceContext context)
		{
			type.ReturnType = Replacement(type.ReturnType, context);
			type.VariableDefinitions = DefinitionsReplacement(type.VariableDefinitions, context);
		}
		public static void ReplaceWithinInterface(InterfaceType type, ReplaceContext context)
		{
			// The extended interfaces, methods and properties are each replaced, but the interface
			// itself is not added to the cache.
			type.Extends = InterfacesReplacement(type.Extends, context);
			type.DefinedMethods = MethodsReplacement(type.DefinedMethods, context);
			type.DefinedProperties = PropertyReplacement(type.DefinedProperties, context);
		}
		public static void ReplaceWithinUnion(UnionType type, ReplaceContext context)
		{
			// Each member keeps its name and initial value; only its type is replaced.
			type.DefinedStructMembers = type.DefinedStructMembers.Select(m => new StructMember(m.Name, Replacement(m.Type, context), m.InitialValue));
		}
		public static void ReplaceWithinStruct(StructType type, ReplaceContext context)
		{
			type.DefinedStructMembers = type.DefinedStructMembers.Select(m => new StructMember(m.Name, Replacement(m.Type, context), m.InitialValue));
			if (type.Super != null)
			{
				// This goes through Replacement, so a ReplaceValues entry for the parent's name
				// applies. The cast then requires that entry to be a struct type.
				type.Super = (IStructType)Replacement(type.Super, context);
			}
		}
		public static void ReplaceWithinFunctionBlock(FunctionBlockType type, ReplaceContext context)
		{
			if (type.Super != null)
			{
				// Unlike ReplaceWithinStruct, the parent goes straight to FbReplacement, so it
				// skips the ReplaceValues lookup and only the cache is consulted.
				type.Super = FbReplacement(type.Super, context);
			}
			type.DefinedImplementedInterfaces = InterfacesReplacement(type.DefinedImplementedInterfaces, context);
			type.DefinedVariableDefinitions = DefinitionsReplacement(type.DefinedVariableDefinitions, context);
			type.DefinedMethods = MethodsReplacement(type.DefinedMethods, context);
			type.DefinedProperties = PropertyReplacement(type.DefinedProperties, context);
		}
	}
}
