/*
 * Issue severity levels, spaced apart, with None as the zero default.
 */
namespace Calsavex.Shared.Types.IssueHandling;

public enum Severity
{
    None,

    Info = 1000,

    Warning = 2000,

    Error = 3000,

    Fatal = 5000
}
