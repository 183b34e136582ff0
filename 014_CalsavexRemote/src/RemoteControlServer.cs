/*
 * Serves remote commands one request at a time over a loopback ZeroMQ reply socket. A one-shot
 * timer fires TimerElapsed, which binds a new socket and blocks until one text frame arrives. It
 * runs the registered command named by the first token, raises MessageReceived with the raw text
 * and replies with the JSON-serialized result. ResetTimer then restarts the timer, after success
 * or error, to await the next request. Lookup upper-cases names, so command matching ignores case.
 */
using System.Collections.Concurrent;
using Calsavex.AppFactory;
using Calsavex.Logging;
using System.Text.Json;
using NetMQ.Sockets;
using NetMQ;

namespace Calsavex.Remote;

public class RemoteControlServer : IRemoteControlServer
{
    public const double IntervalInMs = 100;
    private readonly ILog _log = Log.Create<RemoteControlServer>();

    private ResponseSocket? _server;
    /// <summary>
    /// Keys are upper-cased command strings from CreateKey, so a second command with the same key
    /// replaces the first.
    /// </summary>
    private readonly Dictionary<string, IRemoteControlCommand> _registeredCommands;
    List<IRemoteControlCommand> IRemoteControlServer.RegisteredRemoteControlCommands => _registeredCommands?.Values.ToList();

    private bool _isWorking = false;
    /// <summary>
    /// With AutoReset false the timer fires once per Start, so ResetTimer must run after each
    /// request for serving to continue.
    /// </summary>
    private System.Timers.Timer _timer = new System.Timers.Timer
    {
        AutoReset = false
    };

    public event EventHandler<string> MessageReceived;

    public RemoteControlServer()
    {
        _registeredCommands = new Dictionary<string, IRemoteControlCommand>();
        _timer.Elapsed += TimerElapsed;
        ResetTimer();
        Register(new RemoteControlHelpCommand(this));
        _log.Info("Initialized RemoteControlServer");
    }

    public void RaiseEventMessageReceived(string message)
    {
        MessageReceived?.Invoke(this, message);
    }

    public void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        try
        {
            // A new socket is created for each request and kept in _server so the catch block can
            // reach it.
            using (var server = _server = new ResponseSocket())
            {
                _server.Bind($"tcp://127.0.0.1:{Constants.InPortNumber}");
                // This blocks the timer thread until a client sends a frame; no other tick runs
                // meanwhile because the timer has not been restarted.
                var message = _server.ReceiveFrameString();
                _isWorking = true;

                // This stays the reply when the first token matches no command, including an empty
                // message, whose key is empty.
                var result = RemoteControlExecutionResult.Error(RemoteControlExitCodes.CommandNotRegistered);

                var (commandName, arguments) = ParseCommandMessage(message);
                var isCommandRegistered = IsCommandRegistered(commandName);
                if (isCommandRegistered)
                {
                    var remoteControlCommand = _registeredCommands[commandName];
                    var remoteControlCommandProgress = new Progress<string>();
                    _log.Info("Execute remote command " + commandName);
                    // Waiting on Result means the reply is sent only after the command finishes,
                    // and it cannot be cancelled.
                    result = remoteControlCommand.Execute(arguments, CancellationToken.None, remoteControlCommandProgress).Result;
                }

                RaiseEventMessageReceived(message);

                var returnMessage = JsonSerializer.Serialize(result);
                _server.SendFrame(returnMessage);
                _server.Unbind($"tcp://127.0.0.1:{Constants.InPortNumber}");
            }

            ResetTimer();
        }
        catch (Exception exp)
        {
            _log.Error("Error Remote Server", exp);
            _server.Dispose();
            ResetTimer();
        }
        finally
        {
            _isWorking = false;
        }
    }

    public void ResetTimer()
    {
        _timer.Stop();
        _timer.Start();
    }

    private (string commandName, string[] arguments) ParseCommandMessage(string message)
    {
        // Splitting on single spaces keeps empty tokens: "help  a" gives key "HELP" and arguments
        // ["", "a"].
        var splitted = message.Split(" ");
        var commandName = string.Empty;
        var argumentList = new List<string>();
        for (int i = 0; i < splitted.Length; i++)
        {
            var splittedItem = splitted[i].Trim();
            if (i == 0)
            {
                commandName = CreateKey(splittedItem);
            }
            else
            {
                argumentList.Add(splittedItem);
            }
        }
        return (commandName, argumentList.ToArray());
    }

    public void Register(IRemoteControlCommand remoteControlCommand)
    {
        var key = CreateKey(remoteControlCommand.CommandString);
        _registeredCommands[key] = remoteControlCommand;
    }

    private string CreateKey(string commandString)
    {
        return commandString.ToUpper();
    }

    private bool IsCommandRegistered(string commandString)
    {
        var key = CreateKey(commandString);
        return _registeredCommands.ContainsKey(key);
    }
}
