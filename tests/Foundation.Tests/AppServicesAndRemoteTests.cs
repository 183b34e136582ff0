/*
 * Checks the shared service container and the remote control server that is resolved from it.
 * Registration runs once per test process through a Lazy, because every test here needs it. The
 * remote tests send commands to the loopback address and expect "help" to succeed and an unknown
 * command to fail with its exit code. A client aimed at another loopback address gets a timeout.
 */
using System.Net;
using System.Text;
using Calsavex.AppFactory;
using Calsavex.Remote;
using Calsavex.Shared.Storage;

namespace Foundation.Tests;

/// <summary>
/// The program joins its services through AppServices; the remote control server it resolves
/// answers a client on this machine, on its loopback address only.
/// </summary>
public class AppServicesAndRemoteTests
{
    /// <summary>
    /// Lazy runs RegisterServices at most once, even when tests run in parallel; the bool only
    /// gives the Lazy a value to return.
    /// </summary>
    private static readonly Lazy<bool> Registered = new(() =>
    {
        AppServices.RegisterServices(new ServiceRegistrationArgs());
        return true;
    });

    [Fact]
    public async Task RegisteredServicesResolveAndRemoteServerAnswersCommands()
    {
        _ = Registered.Value;

        Assert.NotNull(AppServices.GetService<IJsonFileStorageHandler>());
        // The server is resolved before the client sends anything.
        var server = AppServices.GetService<IRemoteControlServer>();
        Assert.NotNull(server);

        var client = new RemoteControlClient();
        var help = await client.ExecuteCommand(IPAddress.Loopback, "help");
        Assert.Equal(RemoteControlExecutionStatus.Success, help.Status);
        // The returned bytes are read as ASCII, and the help text must name the help command.
        Assert.Contains("help", Encoding.ASCII.GetString(help.ReturnValue));

        var unknown = await client.ExecuteCommand(IPAddress.Loopback, "nosuchcommand");
        Assert.Equal(RemoteControlExecutionStatus.Error, unknown.Status);
        Assert.Equal(RemoteControlExitCodes.CommandNotRegistered, unknown.ExitCode);
    }

    [Fact]
    public async Task RemoteServerAnswersNoClientOnAnotherAddressOfThisMachine()
    {
        _ = Registered.Value;
        Assert.NotNull(AppServices.GetService<IRemoteControlServer>());
        var help = await new RemoteControlClient().ExecuteCommand(IPAddress.Parse("127.0.0.2"), "help");

        Assert.Equal(RemoteControlExitCodes.Timeout, help.ExitCode);
    }

    [Fact]
    public void ServiceWithoutMarkerInterfaceIsRefused()
    {
        _ = Registered.Value;
        // NotAService implements no marker interface, and Create must throw ArgumentException for
        // it.
        Assert.Throws<ArgumentException>(() => AppServices.Create<NotAService>());
    }

    private sealed class NotAService
    {
        public NotAService(IDisposable notMarked) { }
    }
}
