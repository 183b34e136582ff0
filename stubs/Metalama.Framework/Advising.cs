// Stand-in for Metalama.Framework (not served): the advice calls 003's aspects make. Compile-time
// only: no weaving takes place, so nothing here is ever asked to change code.
using Metalama.Framework.Aspects;
using Metalama.Framework.Code;

namespace Metalama.Framework.Advising;

public interface IMethodBuilder
{
    Accessibility Accessibility { get; set; }
}

public interface IAdviceFactory
{
    void IntroduceMethod(INamedType targetType, string template, IntroductionScope scope, OverrideStrategy whenExists, Action<IMethodBuilder>? buildMethod = null);

    void ImplementInterface(INamedType targetType, Type interfaceType, OverrideStrategy whenExists);

    void Override(IMethod targetMethod, string template, object? args = null);

    void OverrideAccessors(IFieldOrProperty targetDeclaration, string? getTemplate = null, string? setTemplate = null);
}
