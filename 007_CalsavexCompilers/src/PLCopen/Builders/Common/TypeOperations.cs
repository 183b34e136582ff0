/*
 * Static helpers for the builders that query and rewrite type graphs by handing the work to
 * TypeSearching and TypeReplacement. The search helpers collect contained types into sets or test
 * for named types. The replacement helpers upper-case every key of a replacement table before
 * passing it on. FlattenTypeHierarchy runs two passes over one shared dictionary: the first swaps
 * each entry for its replacement, and the second rewrites the insides of those results.
 * IsDynamicArray walks element types on its own.
 */
using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.PLCopen.Builders.Common.TypeOperationHelpers;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http.Headers;

namespace Calsavex.Compilers.PLCopen.Builders.Common
{
  internal static class TypeOperations
  {
    /// <summary>
    /// TypeSearching fills the new set in place; because it is a HashSet, a type reached more than
    /// once is stored once.
    /// </summary>
    public static ISet<IType> GetConsiderableTypesWithin(IType type)
    {
      var types = new HashSet<IType>();
      TypeSearching.GetConsiderableTypesWithin(type, types);
      return types;
    }
    /// <summary>
    /// Every input fills the same set, so a type found under several inputs appears only once in
    /// the result.
    /// </summary>
    public static ISet<IType> GetConsiderableTypesWithin(IEnumerable<IType> types)
    {
      var allTypes = new HashSet<IType>();
      foreach (var type in types)
        TypeSearching.GetConsiderableTypesWithin(type, allTypes);
      return allTypes;
    }
    /// <summary>
    /// Unlike the search for considerable types, this search also gets a visited set, which starts
    /// empty for each call.
    /// </summary>
    public static ISet<AutoResolvedType> GetDummyTypesWithin(IType type)
    {
      var dummyTypes = new HashSet<AutoResolvedType>();
      var alreadyVisited = new HashSet<IType>();
      TypeSearching.GetDummyTypesWithin(type, dummyTypes, alreadyVisited);
      return dummyTypes;
    }
    /// <summary>
    /// The visited set is shared across all inputs, so each search sees the types already visited
    /// by the earlier ones.
    /// </summary>
    public static ISet<AutoResolvedType> GetDummyTypesWithin(IEnumerable<IType> types)
    {
      var dummyTypes = new HashSet<AutoResolvedType>();
      var alreadyVisited = new HashSet<IType>();
      foreach (var type in types)
        TypeSearching.GetDummyTypesWithin(type, dummyTypes, alreadyVisited);
      return dummyTypes;
    }
    /// <summary>
    /// The names are copied to an array once, and each call starts with a fresh visited set.
    /// </summary>
    public static bool ContainsAnyOf(this IType type, IEnumerable<string> typeNames)
      => TypeSearching
        .ContainsType(type, typeNames.ToArray(), new HashSet<IType>());
    /// <summary>
    /// Prepend puts the first name ahead of the others; for example, ContainsAnyOf("A", "B")
    /// searches for ["A", "B"].
    /// </summary>
    public static bool ContainsAnyOf(this IType type, string typeName, params string[] otherTypeNames)
      => type.ContainsAnyOf(otherTypeNames.Prepend(typeName));
    /// <summary>
    /// Keys are upper-cased first, so two names that differ only in case, such as "Foo" and "FOO",
    /// make ToDictionary throw an ArgumentException.
    /// </summary>
    public static Dictionary<string, IType> FlattenTypeHierarchy(IReadOnlyDictionary<string, IType> types)
    {
      var replacedTypes = types
        .ToDictionary(kp => kp.Key.ToUpper(), kp => kp.Value);

      // The context wraps the same dictionary object that this loop writes to, so entries replaced
      // earlier in the loop are visible to replacements done later in it.
      var context = new ReplaceContext(replacedTypes);

      //REPLACE WALKING
      //1.) replace all types with their their method/property replacement
      foreach (var kp in replacedTypes.ToArray())
      {
        if (kp.Value is IMethodType method)
          replacedTypes[kp.Key] = TypeReplacement.MethodReplacement(method, context);
        else if (kp.Value is IPropertyType property)
          replacedTypes[kp.Key] = TypeReplacement.PropertyReplacement(property, context);
        else
          replacedTypes[kp.Key] = TypeReplacement.Replacement(kp.Value, context);
      }
      //2.) replace all types within the replaced types with their their method/property replacement
      context = new ReplaceContext(replacedTypes);
      // Composite kinds are changed in place. Aliases and properties have only their target type
      // or return type reassigned. Only kinds not listed below get a new dictionary entry.
      foreach (var kp in replacedTypes.ToArray())
      {
        if (kp.Value is UnionType union)
          TypeReplacement.ReplaceWithinUnion(union, context);
        else if (kp.Value is StructType structType)
          TypeReplacement.ReplaceWithinStruct(structType, context);
        else if (kp.Value is FunctionBlockType fbt)
          TypeReplacement.ReplaceWithinFunctionBlock(fbt, context);
        else if (kp.Value is InterfaceType interfaceType)
          TypeReplacement.ReplaceWithinInterface(interfaceType, context);
        else if (kp.Value is AliasType aliasType)
          aliasType.TargetType = TypeReplacement.Replacement(aliasType.TargetType, context);
        else if (kp.Value is MethodType method)
          TypeReplacement.ReplaceWithinMethod(method, context);
        else if (kp.Value is PropertyType property)
          property.ReturnType = TypeReplacement.Replacement(property.ReturnType, context);
        else if (kp.Value is FunctionType function)
          TypeReplacement.ReplaceWithinFunction(function, context);
        else if (kp.Value is ProgramType program)
          TypeReplacement.ReplaceWithinProgram(program, context);
        else
          replacedTypes[kp.Key] = TypeReplacement.Replacement(kp.Value, context);
      }

      //return
      return replacedTypes;
    }
    
    /// <summary>
    /// The tuple overloads both end in the enumerable overload. Names that differ only in case
    /// collide after upper-casing and throw there.
    /// </summary>
    public static IType ReplaceType(this IType type, (string typeName, IType newType) replaceValue, params (string typeName, IType newType)[] otherReplaceValues)
      => ReplaceType(type, otherReplaceValues.Prepend(replaceValue));
    public static IType ReplaceType(this IType type, IEnumerable<(string typeName, IType newType)> replacementValues)
    {
      return TypeReplacement.Replacement(type,
        new(replacementValues.ToDictionary(k => k.typeName.ToUpper(), v => v.newType)));
    }
    /// <summary>
    /// The caller's dictionary is copied with upper-cased keys and is not changed.
    /// </summary>
    public static IType ReplaceType(this IType type, IReadOnlyDictionary<string, IType> replacementValues)
    {
      return TypeReplacement.Replacement(type,
        new(replacementValues.ToDictionary(kp => kp.Key.ToUpper(), kp => kp.Value)));
    }

    /// <summary>
    /// The check looks through arrays, references and pointers; for example, a pointer to a fixed
    /// array of dynamic arrays gives true. Any other type gives false, including a struct that has
    /// a dynamic array member.
    /// </summary>
    public static bool IsDynamicArray(this IType type)
    {
      if (type is IArrayType arrayType)
        return arrayType.IsDynamic || IsDynamicArray(arrayType.ElementType);
      if (type is IReferenceType referenceType)
        return IsDynamicArray(referenceType.ElementType);
      if (type is IPointerType pointerType)
        return IsDynamicArray(pointerType.ElementType);

      return false;
    }
  }
}
