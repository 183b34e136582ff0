/*
 * Guards used while building types: a naming rule for PLCopen names, and type checks for return
 * values, variables and members that throw an ArgumentException with a message built from the
 * rejected type. A recursive check throws a DataRecursionException when a type being built would
 * contain itself by value. The types it looks through are arrays, struct members, function block
 * variables and alias targets.
 */
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.Generated;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using System.Runtime.CompilerServices;

namespace Calsavex.Compilers.PLCopen.Builders.Common
{
  internal static class Validations
  {
    public static void ValidatePlcOpenCompliantName(this string name)
    {
      if (!IsPlcOpenCompliant(name))
        throw new ArgumentException($"PLCopen compliant name expected instead of '{name}'.");
    }
    /// <summary>
    /// Letters are ASCII only, and underscore counts as a letter. For example, "_a1" passes, while
    /// "1a" and "a__b" fail. The keyword lookup uses the lower-cased name.
    /// </summary>
    public static bool IsPlcOpenCompliant(this string name)
      => !string.IsNullOrEmpty(name)
         && CharIsLetter(name[0]) //start with alphabetic character
         && !name.Contains("__") //no double underscore
         && name.All(c => CharIsLetterOrDigit(c)) //only alphanumeric or underscore
         && !StructureTextGrammar.KeyWords.Contains(name.ToLower()); //no key word
    private static bool CharIsLetter(char c) => c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z' || c == '_';
    private static bool CharIsLetterOrDigit(char c) => CharIsLetter(c) || c >= '0' && c <= '9';

    public static void ValidateReturnType(IType returnType, bool voidIsAllowed)
    {
      ValidateIsNotPouOrOOPType(returnType, "return");

      // Bit is never a valid return type, and Void is valid only when voidIsAllowed is true.
      if ((!voidIsAllowed && PLCopenTypeSystem.Void.Equals(returnType)) || PLCopenTypeSystem.Bit.Equals(returnType))
        throw new ArgumentException($"{InvalidTypeMessagePrefix("return")}{TypeName(returnType.Name)}Type'.");
    }
    public static void ValidateVariableType(IType type)
    {
      ValidateIsNotPouOrOOPType(type, "variable");

      if (PLCopenTypeSystem.Void.Equals(type) || PLCopenTypeSystem.Bit.Equals(type))
        throw new ArgumentException($"{InvalidTypeMessagePrefix("variable")}{TypeName(type.Name)}Type'.");
    }
    public static void ValidateIsNotPouOrOOPType(IType type, string typeKind)
    {
      // Any-types are rejected here too. Their message uses the CLR class name rather than the
      // type's name.
      if (type is IFunctionType || type is IMethodType || type is IProgramType || type is IPropertyType || type is IAnyType)
        throw new ArgumentException($"{InvalidTypeMessagePrefix(typeKind)}{type.GetType().Name}'.");
    }
    private static string InvalidTypeMessagePrefix(string typeKind)
      => $"Valid {typeKind} type expected instead of '";
    /// <summary>
    /// Title-cases a type name; for example, a variable type named "BIT" gives the message "Valid
    /// variable type expected instead of 'BitType'.". A null or empty name becomes "Void".
    /// </summary>
    private static string TypeName(string s)
      => string.IsNullOrEmpty(s) ? "Void" : $"{char.ToUpper(s[0])}{s[1..].ToLower()}";
    public static void ValidateMemberType(IType memberType, bool bitIsAllowed)
    {
      ValidateIsNotPouOrOOPType(memberType, "member");

      // This is the reverse of the return-type rule: Void is never a valid member type, and Bit is
      // valid when bitIsAllowed is true.
      if ((!bitIsAllowed && PLCopenTypeSystem.Bit.Equals(memberType)) || PLCopenTypeSystem.Void.Equals(memberType))
        throw new ArgumentException($"{InvalidTypeMessagePrefix("member")}{TypeName(memberType.Name)}Type'.");
    }
    
    public static void ValidateDataRecursionOf(IType type, string constructingTypeName)
    {
      if (ResultsInDataRecursion(type, constructingTypeName))
        throw new DataRecursionException();
    }
    /// <summary>
    /// Names are compared without regard to case. A pointer or reference type counts only when its
    /// own name matches, since none of the helpers looks inside it.
    /// </summary>
    public static bool ResultsInDataRecursion(IType type, string constructingTypeName)
      => IsContextType(type, constructingTypeName)
      || IsArrayOfCurrentContext(type, constructingTypeName)
      || HasMemberOfCurrentContext(type, constructingTypeName);

    private static bool IsContextType(IType type, string constructingTypeName) => type.Name.Equals(constructingTypeName, StringComparison.OrdinalIgnoreCase);
    private static bool IsArrayOfCurrentContext(IType type, string constructingTypeName)
      => type is IArrayType at && (IsContextType(at.ElementType, constructingTypeName)
      || IsArrayOfCurrentContext(at.ElementType, constructingTypeName)
      || HasMemberOfCurrentContext(at.ElementType, constructingTypeName));
    private static bool HasMemberOfCurrentContext(IType type, string constructingTypeName)
      => (type is IStructType st && StructHasMemberOfCurrentContext(st, constructingTypeName))
      || (type is IFunctionBlockType fb && FbHasMemberOfCurrentContext(fb, constructingTypeName))
      || (type is IAliasType at && ResultsInDataRecursion(at.TargetType, constructingTypeName));
    private static bool StructHasMemberOfCurrentContext(IStructType structType, string constructingTypeName)
      => MembersHaveMemberOfCurrentContext(structType.StructMembers.Select(m => m.Type), constructingTypeName);
    /// <summary>
    /// The types of every definition in every variable section are checked as members.
    /// </summary>
    private static bool FbHasMemberOfCurrentContext(IFunctionBlockType fbType, string constructingTypeName)
      => MembersHaveMemberOfCurrentContext(fbType.VariableDefinitions.SelectMany(d => d.Definitions.Select(vd => vd.Type)), constructingTypeName);
    /// <summary>
    /// The loop returns at the first member that leads back to the type being built; an empty
    /// member list gives false.
    /// </summary>
    private static bool MembersHaveMemberOfCurrentContext(IEnumerable<IType> memberTypes, string constructingTypeName)
    {
      foreach (var memberType in memberTypes)
        if (IsContextType(memberType, constructingTypeName) || IsArrayOfCurrentContext(memberType, constructingTypeName) || HasMemberOfCurrentContext(memberType, constructingTypeName))
          return true;
      return false;
    }
  }
}
