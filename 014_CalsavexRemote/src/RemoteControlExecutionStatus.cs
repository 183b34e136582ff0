/*
 * Outcome of a command run; it is sent in JSON as its numeric value, so reordering the members
 * changes what the other side reads.
 */
namespace Calsavex.Remote;

public enum RemoteControlExecutionStatus
{
    Success,
    Cancelled,
    Error
}
