using Calsavex.Compilers.PLCopen;
using Calsavex.Compilers.PLCopen.Pous.OOP;
using Calsavex.Compilers.PLCopen.Types;

using Calsavex.Compilers.Implementations.PLCopen.Types.Minor;

namespace Calsavex.Compilers.Implementations.PLCopen.Types;

/// <summary>
/// A struct member. An initial value given as text is parsed by the parser once the types are
/// known; until then InitialValue is null.
/// </summary>
internal class StructMember : Member, IStructMember
{
	private IInitialization? _initialValue;

	public StructMember(string name, IType type, string? initialValueAsPlainText = null)
		: base(name, type, Accessability.Public, false)
		=> InitialValueAsPlainText = initialValueAsPlainText;

	public StructMember(string name, IType type, IInitialization? initialValue)
		: base(name, type, Accessability.Public, false)
		=> InitialValue = initialValue;

	public IInitialization? InitialValue
	{
		get => _initialValue;
		set
		{
			_initialValue = value;
			InitialValueAsPlainText = value?.AsPlainText ?? InitialValueAsPlainText;
		}
	}

	public string? InitialValueAsPlainText { get; private set; }
}
