/*
 * Function block type that keeps its own declared variables, methods, properties and interfaces
 * apart from the effective ones merged with its super type. Every setter of a declared collection,
 * and the Super setter, rebuilds the effective collections, and those rebuild Members and
 * Arguments. Byte size and member offsets reserve a leading (int)osType bytes ahead of the packed
 * variables.
 */
using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous;
using Calsavex.Compilers.PLCopen.Pous.Common;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;
using Calsavex.Compilers.PLCopen.Types.Common;
using Calsavex.Compilers.Implementations.PLCopen.Types.Alignment;
using Calsavex.Compilers.Implementations.PLCopen.Util;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

internal sealed class FunctionBlockType : BaseType, IFunctionBlockType 
{
	private IEnumerable<IInterfaceType>? _definedImplementedInterfaces;
	private IEnumerable<IMethodType>? _definedMethods;
	private IEnumerable<IPropertyType>? _definedProperties;
	private IEnumerable<IVariableDefinitionsBlock>? _definedVariableDefinitions;
	private IFunctionBlockType? _super;

	public FunctionBlockType(
		string name,
		FunctionBlockVisibility visibility = FunctionBlockVisibility.None,
		IEnumerable<IVariableDefinitionsBlock>? definitions = null,
		IEnumerable<IMethodType>? methods = null,
		IEnumerable<IPropertyType>? properties = null,
		IFunctionBlockType? super = null,
		IEnumerable<IInterfaceType>? implementedInterfaces = null,
		bool isFinal = false,
		bool isAbstract = false) : base(name)
	{
		Visibility = visibility;
		// The declared collections are copied to arrays, with null read as empty, and stored in
		// fields so that no rebuild runs yet. The Super assignment below then computes every
		// effective collection, even when super is null.
		_definedVariableDefinitions = definitions?.ToArray() ?? Enumerable.Empty<IVariableDefinitionsBlock>();
		_definedMethods = methods?.ToArray() ?? Enumerable.Empty<IMethodType>();
		_definedProperties = properties?.ToArray() ?? Enumerable.Empty<IPropertyType>();
		_definedImplementedInterfaces = implementedInterfaces?.ToArray() ?? Enumerable.Empty<IInterfaceType>();
		Super = super;
		IsFinal = isFinal;
		IsAbstract = isAbstract;
	}

	public FunctionBlockVisibility Visibility { get; internal set; }
	public bool IsFinal { get; internal set; }
	public bool IsAbstract { get; internal set; }

	public IEnumerable<IInterfaceType>? ImplementedInterfaces { get; private set; }

	public IEnumerable<IInterfaceType>? DefinedImplementedInterfaces
	{
		get => _definedImplementedInterfaces;
		internal set
		{
			_definedImplementedInterfaces = value;
			UpdateInterfaces();
		}
	}

	public IEnumerable<IVariableDefinitionsBlock>? VariableDefinitions { get; private set; }

	public IEnumerable<IVariableDefinitionsBlock>? DefinedVariableDefinitions
	{
		get => _definedVariableDefinitions;
		internal set
		{
			_definedVariableDefinitions = value;
			UpdateVariableDefinitions();
		}
	}

	public IFunctionBlockType? Super
	{
		get => _super;
		internal set
		{
			_super = value;
			UpdateMethods();
			UpdateProperties();
			UpdateInterfaces();
			// Variable definitions must be rebuilt last. Until then VariableDefinitions is null
			// during construction, so UpdateMembers returns early instead of concatenating Methods
			// and Properties that are not yet set.
			UpdateVariableDefinitions();
		}
	}

	public IEnumerable<IMethodType>? Methods { get; private set; }
	public IEnumerable<IPropertyType>? Properties { get; private set; }

	public IEnumerable<IMethodType>? DefinedMethods
	{
		get => _definedMethods;
		internal set
		{
			_definedMethods = value;
			UpdateMethods();
		}
	}

	public IEnumerable<IPropertyType>? DefinedProperties
	{
		get => _definedProperties;
		internal set
		{
			_definedProperties = value;
			UpdateProperties();
		}
	}

	public IType ReturnType => PLCopenTypeSystem.Void;

	public IEnumerable<IMember>? Members { get; private set; }
	
	public IEnumerable<IArgument>? Arguments { get; private set; }

	public override int ByteSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		(int) osType + TypeAlignments.PackedSizeOf(
			VariableDefinitions.SelectMany(vd => vd.Definitions).Select(v => v.Type),
			osType,
			strategy);

	public override int PackSize(AluArchitectureType osType, AlignmentStrategy strategy) =>
		Math.Min(
			Math.Max(
				(int) osType,
				(int) PackModeCreate.FromSize(
					VariableDefinitions.SelectMany(vd => vd.Definitions)
						.Select(v => v.Type.PackSize(osType, strategy))
						.DefaultIfEmpty((int) osType)
						.Max(),
					strategy)),
			(int) strategy);

	/// <summary>
	/// Only declared collections are compared, not the inherited ones, and the super types are
	/// compared recursively through their own Equals.
	/// </summary>
	public override bool Equals(object? obj) =>
		ReferenceEquals(obj, this) ||
		obj is FunctionBlockType other &&
		base.Equals(other) &&
			other.Visibility == Visibility &&
			other.IsFinal == IsFinal &&
			other.IsAbstract == IsAbstract &&
			other.DefinedVariableDefinitions.SequenceEqual(DefinedVariableDefinitions!) &&
			other.DefinedImplementedInterfaces.SequenceEqual(DefinedImplementedInterfaces!) &&
			other.DefinedMethods.SequenceEqual(DefinedMethods!) &&
			other.DefinedProperties.SequenceEqual(DefinedProperties!) &&
			(other.Super is null && Super is null || other.Super?.Equals(Super) == true);

	public (int offsetInBytes, int sizeInBits) MemberOffset(
		string name,
		AluArchitectureType osType,
		AlignmentStrategy strategy)
	{
		var (offset, bitOffset) = TypeAlignments.MemberOffset(this, name, osType, strategy);
		// Shifts the offset by the same leading bytes ByteSize counts, so offset 4 becomes 12 when
		// (int)osType is 8.
		return ((int) osType + offset, bitOffset);
	}

	private void UpdateMethods()
	{
		// Inherited entries are copied into arrays here, so later changes to Super's collections
		// reach this type only when one of these setters runs again.
		if (Super is null)
			Methods = DefinedMethods;
		else
			Methods = Super.Methods!
				.Where(m => !DefinedMethods!.Any(dm => m.CanBeOverwrittenBy(dm)))
				.Concat(DefinedMethods!)
				.ToArray();
		UpdateMembers();
	}

	private void UpdateProperties()
	{
		if (Super is null)
			Properties = DefinedProperties;
		else
			Properties = Super.Properties!
				.Where(p => !DefinedProperties!.Any(dp => p.CanBeOverwrittenBy(dp)))
				.Concat(DefinedProperties!)
				.ToArray();
		UpdateMembers();
	}

	private void UpdateInterfaces()
	{
		if (Super is null)
		{
			ImplementedInterfaces = DefinedImplementedInterfaces;
			return;
		}

		// Super's interfaces come first and duplicates are kept.
		ImplementedInterfaces = Super.ImplementedInterfaces!
			.Concat(DefinedImplementedInterfaces!)
			.ToArray();
	}

	private void UpdateVariableDefinitions()
	{
		if (Super is null)
			VariableDefinitions = DefinedVariableDefinitions;
		else
			VariableDefinitions = Super.VariableDefinitions!
				.Concat(DefinedVariableDefinitions!)
				.ToArray();

		UpdateMembers();
		UpdateArguments();
	}

	private void UpdateMembers()
	{
		if (VariableDefinitions is null)
			return;
		// Members lists variable members first, then methods, then properties.
		Members = VariableDefinitions
			.GetVariableDefinitionMembers()
			.Concat<IMember>(Methods!)
			.Concat(Properties!)
			.ToArray();
	}

	private void UpdateArguments()
	{
		if (VariableDefinitions is null)
			return;
		Arguments = VariableDefinitions.GetArguments().ToArray();
	}
}
