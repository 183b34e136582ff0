/*
 * Result of one remote command as it travels between server and client as JSON: raw return bytes,
 * an exit code, a status and a result type. The properties have private setters, so JsonInclude
 * and the constructor marked for JSON are what let System.Text.Json write and read them. The four
 * factories encode any text as ASCII and always set the result type to Text.
 */
using System.Text.Json.Serialization;

namespace Calsavex.Remote;

public class RemoteControlExecutionResult
{
    /// <summary>
    /// System.Text.Json writes a byte array as a Base64 string, so the return text travels encoded.
    /// </summary>
    [JsonInclude, JsonPropertyName("returnValue")]
    public byte[] ReturnValue { get; private set; }
    
    [JsonInclude, JsonPropertyName("exitCode")]
    public int ExitCode { get; private set; }
    
    [JsonInclude, JsonPropertyName("status")]
    public RemoteControlExecutionStatus Status { get; private set; }
    
    [JsonInclude, JsonPropertyName("resultType")]
    public RemoteControlExecutionResultType ResultType { get; private set; }

    [JsonConstructorAttribute]
    public RemoteControlExecutionResult(byte[] returnValue, int exitCode, RemoteControlExecutionStatus status, RemoteControlExecutionResultType resultType)
    {
        ReturnValue = returnValue;
        ExitCode = exitCode;
        Status = status;
        ResultType = resultType;
    }

    /// <summary>
    /// Characters outside ASCII are replaced by '?' during encoding. The exit code 0 matches
    /// RemoteControlExitCodes.Success.
    /// </summary>
    public static RemoteControlExecutionResult Success(string returnValue)
    {
        var returnValueInBytes = System.Text.Encoding.ASCII.GetBytes(returnValue);
        return new RemoteControlExecutionResult(returnValueInBytes, 0, RemoteControlExecutionStatus.Success, RemoteControlExecutionResultType.Text);
    }

    public static RemoteControlExecutionResult Cancelled(string returnValue)
    {
        var returnValueInBytes = System.Text.Encoding.ASCII.GetBytes(returnValue);
        return new RemoteControlExecutionResult(returnValueInBytes , RemoteControlExitCodes.Cancelled, RemoteControlExecutionStatus.Cancelled, RemoteControlExecutionResultType.Text);
    }

    public static RemoteControlExecutionResult Error(string returnValue, int exitCode)
    {
        var returnValueInBytes = System.Text.Encoding.ASCII.GetBytes(returnValue);
        return new RemoteControlExecutionResult(returnValueInBytes, exitCode, RemoteControlExecutionStatus.Error, RemoteControlExecutionResultType.Text);
    }
    
    /// <summary>
    /// Carries no return text; ReturnValue is an empty array, not null.
    /// </summary>
    public static RemoteControlExecutionResult Error(int exitCode)
    {
        return new RemoteControlExecutionResult(Array.Empty<byte>(), exitCode, RemoteControlExecutionStatus.Error, RemoteControlExecutionResultType.Text);
    }
}
