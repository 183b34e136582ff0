/*
 * Immutable message tagged with a severity, created only through three factories that fix the
 * severity to Info, Warning or Error. The private constructor turns a null message into an empty
 * string, so Message is never null even though callers may pass one.
 */
using Calsavex.Shared.Types.IssueHandling;

namespace GarreZa.Features.TargetSystem.Model;

class ConnectionInformation {
    
    private ConnectionInformation(Severity kind, string? message = null) {
        this.Kind = kind;
        this.Message = message ?? string.Empty;
    }

    public Severity Kind { get; }
    public string Message { get; } = string.Empty;

    public static ConnectionInformation CreateMessage(string message) {
        return new ConnectionInformation(Severity.Info, message);
    }
    
    public static ConnectionInformation CreateWarning(string message) {
        return new ConnectionInformation(Severity.Warning, message);
    }
    
    public static ConnectionInformation CreateError(string message) {
        return new ConnectionInformation(Severity.Error, message);
    }
}
