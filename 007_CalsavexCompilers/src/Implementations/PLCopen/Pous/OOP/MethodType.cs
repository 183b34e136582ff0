/*
 * Describes a method of a function block or interface: its name, return type, abstract flag and
 * variable definition blocks. Arguments is recomputed from the blocks on every assignment. The
 * method serves as its own type (Type returns this), is read-only and non-numeric, and reports
 * zero size. CanBeOverwrittenBy decides whether another method may override this one, while Equals
 * additionally compares abstractness and Accessability.
 */
using Calsavex.Compilers.Implementations.PLCopen.Util;
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types.Common;

namespace Calsavex.Compilers.Implementations.PLCopen.Pous.OOP;

internal sealed class MethodType : IMethodType
{
    private IEnumerable<IVariableDefinitionsBlock> _variableDefinitions;

    public MethodType(string name, IType returnType, bool isAbstract = false, IEnumerable<IVariableDefinitionsBlock>? definitionBlocks = null)
    {
        Name = name;
        ReturnType = returnType;
        IsAbstract = isAbstract;

        // Copies the blocks into an array so a lazy sequence is not enumerated twice; null becomes
        // empty.
        var definitions = definitionBlocks?.ToArray();

        VariableDefinitions = definitions ?? Enumerable.Empty<IVariableDefinitionsBlock>();
    }
    public string Name { get; }


    public IType ReturnType { get; set; }
    public IEnumerable<IVariableDefinitionsBlock> VariableDefinitions
    {
        get => _variableDefinitions;
        set
        {
            _variableDefinitions = value;
            Arguments = value.GetArguments().ToArray();
        }
    }
    public IEnumerable<IArgument> Arguments { get; private set; }
    
    public Accessability Accessability { get; }
    public IType Type => this;
    
    public bool IsReadOnly => true;
    public bool IsNumeric => false;
    public bool IsAbstract { get; }
    
    public override string ToString() => Name;
    /// <summary>
    /// The hash uses the lowercased name to agree with the case-insensitive name comparison in
    /// Equals.
    /// </summary>
    public override int GetHashCode() => Name.ToLower().GetHashCode();


    public override bool Equals(object? obj)
    {
        return obj is MethodType other && other.IsAbstract == IsAbstract &&
               other.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) &&
               other.ReturnType.Equals(ReturnType) &&
               other.Accessability == Accessability &&
               other.Arguments.SequenceEqual(Arguments);
    }

    /// <summary>
    /// An overriding method must be concrete, have the same name ignoring case, an equal return
    /// type and the same arguments in the same order. Accessability and this method's own
    /// abstractness are not checked. For example, an abstract GetValue returning INT can be
    /// overridden by a concrete getvalue returning INT with the same arguments.
    /// </summary>
    public bool CanBeOverwrittenBy(IOverwriteable other)
    {
        return other is IMethodType member &&
               !member.IsAbstract &&
               member.Name.Equals(Name, StringComparison.OrdinalIgnoreCase) &&
               member.ReturnType.Equals(ReturnType) &&
               member.Arguments.SequenceEqual(Arguments);
    }

    public int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0; // pointer actually

    /// <summary>
    /// Like ByteSize, the pack size is zero, so methods add no alignment demand.
    /// </summary>
    public int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) => 0;
}
