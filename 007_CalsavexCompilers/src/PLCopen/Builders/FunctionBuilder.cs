/*
 * Builds a function definition whose name and return type are fixed at Create, with input, in-out
 * and output variables collected by a PouBuilder that is bound to no result object. Build
 * validates the name, the return type and the variable definitions, then constructs a new
 * FunctionType from the PouBuilder's definitions. Build has no build-once guard, so each call
 * validates again and returns a separate object.
 */
using Calsavex.Compilers.Implementations.PLCopen.Pous;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

// IEC 61131-3; IEC-PLCOpen XML v2.01 - 2.7.2 Function
public class FunctionBuilder
{
    private readonly string _name;
    private readonly IType _returnType;
    /// <summary>
    /// Null because the function object is only constructed in Build.
    /// </summary>
    private readonly PouBuilder _pouBuilder = new(null);

    private FunctionBuilder(string name, IType returnType)
    {
        _name = name;
        _returnType = returnType;
    }

    public static FunctionBuilder Create(string name, IType returnType)
    {
        return new FunctionBuilder(name, returnType);
    }

    public FunctionBuilder AddInputVariable(string name, IType type)
    {
        return _pouBuilder.AddInputVariable(this, name, type);
    }

    public FunctionBuilder AddInOutVariable(string name, IType type)
    {
        return _pouBuilder.AddInOutVariable(this, name, type);
    }

    public FunctionBuilder AddOutputVariable(string name, IType type, bool isRetaining = false)
    {
        return _pouBuilder.AddOutputVariable(this, name, type, isRetaining);
    }

    protected void Validate()
    {
        Validations.ValidatePlcOpenCompliantName(_name);
        // The return type is checked here rather than in Create, so an invalid return type
        // surfaces only when Build is called.
        Validations.ValidateReturnType(_returnType, false);
        _pouBuilder.ValidateDefinitions();
    }

    public IFunctionType Build()
    {
        Validate();
        
        return new FunctionType(_name, _returnType, _pouBuilder.Definitions);
    }
}
