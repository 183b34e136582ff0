/*
 * Collects the variable definitions used by the method and program builders, grouping them into
 * blocks by definition type and option, and validates them before the builder creates its type.
 * Each Add method routes through DefineByDefinitionType, which may first substitute the replace
 * type, then appends to the current or a new block. Callers must run ValidateDefinitions before
 * reading Definitions for the built type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Compilers.Implementations.PLCopen.Definitions;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Types;

namespace Calsavex.Compilers.PLCopen.Builders.Common;

internal class PouBuilder
{
    /// <summary>
    /// When set, any variable type containing this type's name is rewritten to reference this
    /// instance, and non-InOut variables are checked for data recursion against it.
    /// </summary>
    private readonly IType? _replaceType;
    private readonly List<IVariableDefinitionsBlock> _definitionBlocks = new();

    public PouBuilder(IType? replaceType = null) => _replaceType = replaceType;
    
    public IEnumerable<IVariableDefinitionsBlock> Definitions => _definitionBlocks;

    /// <summary>
    /// Each Add method returns the given concreteClass unchanged, so the calling builder can keep
    /// chaining.
    /// </summary>
    public T AddLocalVariable<T>(T concreteClass, string name, IType type, 
        DefinitionOption option = DefinitionOption.None) 
        => DefineByDefinitionType(concreteClass, name, type, DefinitionType.Local, option);

    public T AddInOutVariable<T>(T concreteClass, string name, IType type) 
        => DefineByDefinitionType(concreteClass, name, type, DefinitionType.InOut, DefinitionOption.None);

    public T AddInputVariable<T>(T concreteClass, string name, IType type) 
        => DefineByDefinitionType(concreteClass, name, type, DefinitionType.Input, DefinitionOption.None);

    public T AddExternalVariable<T>(T concreteClass, string name, IType type)
        => DefineByDefinitionType(concreteClass, name, type, DefinitionType.External, DefinitionOption.None);
    
    public T AddOutputVariable<T>(T concreteClass, string name, IType type, bool isRetaining = false) 
        => DefineByDefinitionType(concreteClass, name, type, DefinitionType.Output, isRetaining ? 
            DefinitionOption.Retain : DefinitionOption.None);

    private T DefineByDefinitionType<T>(T concreteClass, string name, IType type, 
        DefinitionType definitionType, DefinitionOption option = DefinitionOption.None)
    {
        if (_replaceType != null && type.ContainsAnyOf(_replaceType.Name))
        {
            type = type.ReplaceType((_replaceType.Name, _replaceType));
        }
        
        // Only adjacent definitions merge: adding Input a, Output b, then Input c yields three
        // blocks, because c's type differs from the last block's.
        var last = _definitionBlocks.LastOrDefault();
        if (last == null || last.Type != definitionType || last.Option != option)
        {
            last = new VariableDefinitionsBlock(definitionType, option);
            _definitionBlocks.Add(last);
        }

        last.AddDefinition(new VariableDefinition(name, type));
        return concreteClass;
    }

    public void ValidateDefinitions()
    {
        if (HasInvalidDynamicArrayType())
        {
            throw new ArgumentException("Dynamic arrays are only allowed within InOut definitions.");
        }

        var definitions = _definitionBlocks.SelectMany(db => db.Definitions).ToArray();
        
        if (_replaceType != null)
        {
            foreach (var vd in _definitionBlocks
                .Where(def => def.Type != DefinitionType.InOut).SelectMany(vdb => vdb.Definitions))
            {
                // InOut blocks are skipped here, so only non-InOut variables are checked for
                // recursively containing the replaced type.
                Validations.ValidateDataRecursionOf(vd.Type, _replaceType.Name);
            }
        }

        foreach (var definition in definitions)
        {
            Validations.ValidatePlcOpenCompliantName(definition.Name);
            // Names compare ignoring case, so 'Speed' and 'SPEED' collide; ReferenceEquals keeps a
            // definition from matching itself.
            if (definitions.Any(def =>
                !ReferenceEquals(def, definition) && def.Name.Equals(definition.Name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ArgumentException($"There are at least 2 variables with name '{definition.Name}'");
            }
        }
    }

    /// <summary>
    /// True if any definition outside an InOut block has a dynamic array type.
    /// </summary>
    private bool HasInvalidDynamicArrayType() => _definitionBlocks
        .Where(vdb => vdb.Type != DefinitionType.InOut)
        .SelectMany(vdb => vdb.Definitions)
        .Any(vd => vd.Type.IsDynamicArray());
}
