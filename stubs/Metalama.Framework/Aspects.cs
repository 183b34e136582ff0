// Stand-in for Metalama.Framework (not served): the aspect base classes and template markers.
// No weaving happens: the members an aspect would add are written into the classes by hand.
using Metalama.Framework.Advising;
using Metalama.Framework.Code;

namespace Metalama.Framework.Aspects;

public enum IntroductionScope { Default, Instance, Static }

public enum OverrideStrategy { Fail, Ignore, Override, New }

public interface IAspectBuilder<out T>
{
    T Target { get; }
    IAdviceFactory Advice { get; }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
public abstract class TypeAspect : Attribute
{
    public virtual void BuildAspect(IAspectBuilder<INamedType> builder) { }
}

[AttributeUsage(AttributeTargets.Property)]
public abstract class PropertyAspect : Attribute
{
    public virtual void BuildAspect(IAspectBuilder<IProperty> builder) { }
}

[AttributeUsage(AttributeTargets.All)]
public sealed class IntroduceAttribute : Attribute
{
    public OverrideStrategy WhenExists { get; set; }
}

[AttributeUsage(AttributeTargets.All)]
public sealed class TemplateAttribute : Attribute { }

[AttributeUsage(AttributeTargets.All)]
public sealed class InterfaceMemberAttribute : Attribute { }

public interface IMetaTarget
{
    IMethod Method { get; }
    IProperty Property { get; }
}

/// <summary>
/// Template API. Templates only run when woven, which never happens with this stand-in.
/// </summary>
public static class meta
{
    private static InvalidOperationException NotWoven() => new("Metalama templates run only when woven; this stand-in weaves nothing.");

    public static dynamic? This => throw NotWoven();

    public static IMetaTarget Target => throw NotWoven();

    public static dynamic? Proceed() => throw NotWoven();

    public static Task<dynamic?> ProceedAsync() => throw NotWoven();
}
