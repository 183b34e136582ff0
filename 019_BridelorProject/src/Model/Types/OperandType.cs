namespace Bridelor.Project.Model.Types;

/// <summary>
/// Operand values of a zone operand that the step checks look for (see <see cref="OperandValues"/>
/// and <see cref="Operand"/>): Set is the sequence check operand.
/// </summary>
public enum OperandType
{
    Set = OperandValues.SeCheck,
    Jump = OperandValues.Jump,
    Cancel = OperandValues.Cancel
}
