using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create unions with the fluent interface pattern.
/// </summary>
public class UnionBuilder
{
    /// <summary>
    /// A union reuses all struct checks through the wrapped builder but never sets a base or a pack
    /// mode.
    /// </summary>
    private readonly StructBuilder _builder;

    private UnionBuilder(string name) => _builder = StructBuilder.Create(name);

    /// <summary>
    /// creates a new union builder instance.
    /// </summary>
    /// <param name="name">name of the new union</param>
    /// <returns>new union builder instance</returns>
    public static UnionBuilder Create(string name) => new(name);

    /// <summary>
    /// adds a new member to struct with its name, symbolic struct type.
    /// </summary>
    /// <param name="name">name of the member</param>
    /// <param name="type">symbolic struct type of member</param>
    /// <param name="initialValue">optional initial value</param>
    /// <returns>this builder for chaining</returns>
    public UnionBuilder AddMember(string name, IType type, string? initialValue = null)
    {
        _builder.AddMember(name, type, initialValue);
        return this;
    }

    /// <summary>
    /// builds the new union type.
    /// </summary>
    /// <returns>new union type instance</returns>
    public IUnionType Build()
    {
        // Validates with "Union" in the messages; Build then validates again with the default
        // "Struct" wording, which only matters if the state changed between the two.
        _builder.Validate("Union");
        var baseStruct = _builder.Build();
        // Only the name and the members are kept; the intermediate struct instance is dropped.
        return new UnionType(baseStruct.Name, baseStruct.DefinedStructMembers);
    }
}
