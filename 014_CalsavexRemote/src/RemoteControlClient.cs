/*
 * Sends a command string to a remote endpoint over a NetMQ request socket on the fixed port and
 * turns the JSON reply into a RemoteControlExecutionResult. Each call opens its own socket, sends
 * one frame, waits up to 12 seconds for one reply frame and then disposes the socket. Failures
 * come back as results rather than exceptions: a missing reply becomes a Timeout result, and any
 * thrown error is logged and becomes a ConnectionError result.
 */
using System.Net;
using System.Text.Json;
using Calsavex.Logging;
using NetMQ;
using NetMQ.Sockets;

namespace Calsavex.Remote;

public class RemoteControlClient : IRemoteControlClient
{
    private readonly ILog _log = Log.Create<RemoteControlClient>();

    private RequestSocket? _client;
    private bool _isConnected = false;

    /// <summary>
    /// Runs the whole exchange synchronously on the calling thread, blocking for up to 12 seconds,
    /// and only then returns an already completed task.
    /// </summary>
    public Task<RemoteControlExecutionResult> ExecuteCommand(IPAddress ip, string commandInput)
    {
        var result = SendMessageToServer(ip, commandInput);
        return Task.FromResult(result);
    }

    private RemoteControlExecutionResult SendMessageToServer(IPAddress ip, string message)
    {
        try
        {
            // A fresh socket per call keeps calls independent, because a request socket that gave
            // up waiting for a reply cannot send its next request.
            using var client = _client = new RequestSocket();
            var host = "tcp://" + ip + ":" + Constants.InPortNumber;
            _client.Connect(host);
            _isConnected = true;
            _client.SendFrame(message);
            var received = _client.TryReceiveFrameString(TimeSpan.FromSeconds(12), out var returnMessage);
            if (received)
            {
                var result = BuildResult(returnMessage);
                _client.Disconnect(host);
                _isConnected = true;
                return result;
            }
            else
            {
                _client.Disconnect(host);
                _isConnected = true;
                return RemoteControlExecutionResult.Error("Timeout Receiving return value for '" + message + "'", RemoteControlExitCodes.Timeout);
            }
        }
        catch (Exception e)
        {
            // This also catches a reply that does not deserialize, so malformed JSON is reported
            // as a connection error with empty text.
            _log.Error("Error during sending " + message, e);
            return RemoteControlExecutionResult.Error(string.Empty, RemoteControlExitCodes.ConnectionError);
        }
        finally
        {
            _client.Dispose();
            _isConnected = false;
        }
    }

    private RemoteControlExecutionResult BuildResult(string returnMessage)
    {
        var options =
            new JsonSerializerOptions
            {
                WriteIndented = true,
            };
        return JsonSerializer.Deserialize<RemoteControlExecutionResult>(returnMessage, options);
    }
}
