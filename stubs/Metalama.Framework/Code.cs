// Stand-in for Metalama.Framework (not served): the compile-time code model that 003's aspects
// read. Nothing weaves here; these types only let the aspect classes compile.
using Metalama.Framework.Code.Collections;

namespace Metalama.Framework.Code;

public enum TypeKind { Class, Struct, Interface, Delegate, Enum, RecordClass, RecordStruct }

public enum Accessibility { Private, Protected, Internal, ProtectedInternal, PrivateProtected, Public }

public enum Writeability { None, ConstructorOnly, InitOnly, All }

public interface IType
{
    bool Is(Type type);
}

public interface IAttribute
{
    IType Type { get; }
}

public interface IDeclaration
{
    string Name { get; }
    Accessibility Accessibility { get; }
    IAttributeCollection Attributes { get; }
    bool IsStatic { get; }
    bool IsImplicitlyDeclared { get; }
}

public interface IParameter
{
    string Name { get; }
}

public interface IMethod : IDeclaration
{
    IReadOnlyList<IParameter> Parameters { get; }
}

public interface IFieldOrProperty : IDeclaration
{
    bool? IsAutoPropertyOrField { get; }
    Writeability Writeability { get; }
    INamedType DeclaringType { get; }
}

public interface IProperty : IFieldOrProperty { }

public interface IField : IFieldOrProperty { }

/// <summary>
/// The real INamedType exposes much more of a type, such as its base type and implemented
/// interfaces. This stub keeps only the kind and the member lists.
/// </summary>
public interface INamedType : IType
{
    TypeKind TypeKind { get; }
    IEnumerable<IMethod> AllMethods { get; }
    IEnumerable<IProperty> Properties { get; }
    IEnumerable<IField> Fields { get; }
}
