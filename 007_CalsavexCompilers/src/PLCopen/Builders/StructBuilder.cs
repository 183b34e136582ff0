using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Types;
using Calsavex.Compilers.Implementations.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen.Builders.Common;
using Calsavex.Compilers.PLCopen.Exceptions;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders;

/// <summary>
/// provides api to create struct types with the fluent interface pattern.
/// </summary>
public class StructBuilder
{
    /// <summary>
    /// Set before Validate runs, so a failed Build still blocks any further Build on this instance.
    /// </summary>
    private bool _built;
    private readonly StructType _result;
    private readonly List<StructMember> _members = new();

    /// <summary>
    /// The result is created up front so that members referring to this struct by name can be bound
    /// to this very instance.
    /// </summary>
    private StructBuilder(string name) => _result = new StructType(name, null, null, PackMode.Default);

    /// <summary>
    /// creates a new struct builder instance.
    /// </summary>
    /// <param name="name">name of the new struct</param>
    /// <returns>new struct builder instance</returns>
    public static StructBuilder Create(string name) => new(name);

    /// <summary>
    /// defines that this struct extends the given base struct.
    /// </summary>
    /// <param name="super">base struct from which this struct extends</param>
    /// <returns>this builder for chaining</returns>
    public StructBuilder Extends(IStructType super)
    {
        _result.Super = super;
        return this;
    }

    /// <summary>
    /// defines whether the struct fields shold be packed in memory without any space requirements.
    /// </summary>
    /// <remarks>the builder will automatically define this member as pragma attribute.</remarks>
    /// <param name="packMode">packing mode to use</param>
    /// <returns>this builder for chaining</returns>
    public StructBuilder PackWith(PackMode packMode)
    {
        _result.PackMode = packMode;
        return this;
    }

    /// <summary>
    /// adds a new member to struct with its name, symbolic struct type.
    /// </summary>
    /// <param name="name">name of the member</param>
    /// <param name="type">symbolic struct type of member</param>
    /// <param name="initialValue">optional initial value of member</param>
    /// <returns>this builder for chaining</returns>
    public StructBuilder AddMember(string name, IType type, string? initialValue = null)
    {
        // A member type naming this struct is swapped for the struct being built; recursion
        // through such members is then rejected in Validate.
        if (type.ContainsAnyOf(_result.Name))
        {
            type = type.ReplaceType((_result.Name, _result));
        }

        _members.Add(new StructMember(name, type, initialValue));
        return this;
    }

    /// <summary>
    /// builds the new struct type.
    /// </summary>
    /// <returns>new struct type instance</returns>
    public IStructType Build()
    {
        if (_built)
        {
            throw BuildException.CanNotBuildTwice();
        }

        // Set before validation, so a builder whose validation threw can never build.
        _built = true;

        Validate();

        // Members are attached only after validation passes, so the returned instance never holds
        // unchecked members.
        _result.DefinedStructMembers = _members;
        return _result;
    }

    /// <summary>
    /// validates wether the struct type is defined in the correct way or wether an error occured at cretion.
    /// </summary>
    /// <param name="typeName">optional type name, shown in exceptions</param>
    /// <exception cref="ArgumentException">
    /// if struct does not provide any members, if struct has duplicate member definitions,
    /// if struct member name is not PLCopen compliant, if at least one member name is already used in a base
    /// struct or if struct is used with [DynamicArrayType].
    /// </exception>
    /// <exception cref="CircularDependencyDetectedException">
    /// if a circular struct inheritance reference has been detected.
    /// </exception>
    internal void Validate(string typeName = "Struct")
    {
        // The name is checked first; an empty member list is reported only after that.
        Validations.ValidatePlcOpenCompliantName(_result.Name);

        if (!_members.Any())
        {
            throw new ArgumentException($"{typeName} must define members.");
        }

        _members.ForEach(m =>
        {
            Validations.ValidatePlcOpenCompliantName(m.Name);
            // The true flag allows member-level types that method or property checks may reject.
            Validations.ValidateMemberType(m.Type, true);
            Validations.ValidateDataRecursionOf(m.Type, _result.Name);
        });

        if (!_members.Select(m => m.Name.ToLower()).HasUniqueValues())
        {
            throw new ArgumentException($"{typeName} members must have unique names.");
        }

        if (_result.Super != null)
        {
            // Only direct members of the direct base are compared here; deeper clashes depend on
            // HasMember.
            if (_members.Any(m => _result.Super.HasMember(m.Name)))
            {
                throw new ArgumentException(
                    $"At least one member is already defined in '{_result.Super.Name}'.");
            }

            IStructType? super = _result.Super;
            // Walks the whole base chain; meeting this struct's own name anywhere means
            // inheritance loops back.
            do
            {
                if (super.Name.Equals(_result.Name, StringComparison.OrdinalIgnoreCase))
                {
                    throw new CircularDependencyDetectedException("struct inheritance");
                }

                super = super.Super;
            } while (super != null);

            // Inherited member types are checked too, so a base cannot bring in a field of this
            // struct's own type.
            foreach (var member in _result.Super.StructMembers)
            {
                Validations.ValidateDataRecursionOf(member.Type, _result.Name);
            }
        }
    }
}
