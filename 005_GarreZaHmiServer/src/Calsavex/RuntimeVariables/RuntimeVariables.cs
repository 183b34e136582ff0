using System.Reflection;
using Calsavex.Connectivity;

namespace Calsavex.RuntimeVariables;

/// <summary>A value that is set while the program runs.</summary>
public sealed class RuntimeVariable<T>
{
    public T? Value { get; set; }
}

/// <summary>The protocols a runtime variable can come from.</summary>
public static class WellKnownProtocol
{
    public const string InbuiltSimulation = nameof(InbuiltSimulation);
}

/// <summary>A calculator over manually entered data values, identified by an id.</summary>
public interface IRareEventCalculatorWithId
{
    Guid Id { get; }

    IReadOnlyList<double> Values { get; }
}

/// <summary>Six manually measured data values.</summary>
public sealed class RareManualMeasurer : IRareEventCalculatorWithId
{
    private RareManualMeasurer(IReadOnlyList<double> values) => Values = values;

    public Guid Id { get; } = Guid.NewGuid();

    public IReadOnlyList<double> Values { get; }

    public static IRareEventCalculatorWithId Create(double value1, double value2, double value3, double value4, double value5, double value6) =>
        new RareManualMeasurer([value1, value2, value3, value4, value5, value6]);
}

/// <summary>
/// A public static member of a type. Type is True for a constant, False for a static field or
/// property; NonCachedValue reads the member anew on every access.
/// </summary>
public sealed class TypeMember
{
    private readonly MemberInfo _member;

    internal TypeMember(MemberInfo member) => _member = member;

    public string Name => _member.Name;

    public TriBool Type => _member is FieldInfo { IsLiteral: true } ? TriBool.True : TriBool.False;

    public object? NonCachedValue => _member is FieldInfo fieldInfo ? fieldInfo.GetValue(null) : ((PropertyInfo)_member).GetValue(null, null);
}

public static class TypeMemberExtensions
{
    public static IEnumerable<TypeMember> GetTypeMembers(this Type type) =>
        type.GetFields(BindingFlags.Public | BindingFlags.Static).Cast<MemberInfo>()
            .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Static))
            .Select(member => new TypeMember(member));
}
