/*
 * Integer operand codes; each inverted code is the negative of its base, such as Cancel 14 and
 * CancelInv -14, while Ignore is 0 and has no inverted form.
 */
namespace Bridelor.Project.Model;

public static class OperandValues {
    public const int Ignore = 0;
    public const int Interlock = 1;
    public const int SeCheck = 2;
    public const int Memory = 3;
    public const int DecisionPath1 = 11;
    public const int DecisionPath2 = 12;
    public const int Jump = 13;
    public const int Cancel = 14;

    public const int InterlockInv = -1;
    public const int SeCheckInv = -2;
    public const int MemoryInv = -3;
    public const int DecisionPath1Inv = -11;
    public const int DecisionPath2Inv = -12;
    public const int JumpInv = -13;
    public const int CancelInv = -14;
}
