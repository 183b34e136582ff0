/*
 * Whether a call argument carries data into the callee, out, or both.
 */
namespace Calsavex.Compilers.PLCopen.Types.Common;

public enum ArgumentType
{
    Input,
    Output,
    InOut
}
