/*
 * A struct member with an initial value, either parsed or still as text.
 */
using Calsavex.Compilers.PLCopen.Pous.OOP;

namespace Calsavex.Compilers.PLCopen.Types;

public interface IStructMember : IMember
{
    IInitialization? InitialValue { get; }

    string? InitialValueAsPlainText { get; }
}
