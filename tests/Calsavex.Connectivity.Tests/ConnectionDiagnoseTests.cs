using System.Net;
using System.Net.Sockets;
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Opc;

namespace Calsavex.Connectivity.Tests;

/// <summary>
/// Settings are built the way the studio's target system page builds them, then tested against
/// targets on this machine where no PLC and no OPC UA server listen.
/// </summary>
public class ConnectionDiagnoseTests
{
    [Fact]
    public async Task UnreachableAdsAndOpcUaTargetsAnswerWithTheErrorResult()
    {
        var ads = ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), ConnectionType.Ads)
            .SetAmsNetId("127.0.0.1.1.1")
            .SetPort(851)
            .Build();
        var opcUa = ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), ConnectionType.OpcUa)
            .SetOpcUaServerAddress($"opc.tcp://127.0.0.1:{FreeLocalPort()}")
            .SetOpcUaSecurityMode(OpcUaSecurityModes.None)
            .SetOpcUaSecurityPolicy(OpcUaSecurityPolicies.None)
            .SetBasePath("ns=4;s=")
            .Build();

        var adsResult = await ConnectionDiagnose.TestConnection(ads);
        var opcUaResult = await ConnectionDiagnose.TestConnection(opcUa);

        Assert.Equal(ConnectionResponse.Error, adsResult.Response);
        Assert.Equal("No valid connection.", adsResult.Message);
        Assert.Equal(ConnectionResponse.Error, opcUaResult.Response);
        Assert.False(string.IsNullOrEmpty(opcUaResult.Message));
    }

    [Fact]
    public async Task UnsupportedConnectionTypeComesBackAsErrorNotException()
    {
        var result = await ConnectionDiagnose.TestConnection(new SimulatedSettings());

        Assert.Equal(ConnectionResponse.Error, result.Response);
        Assert.Contains("SimulatedFromFile", result.Message);
    }

    private static int FreeLocalPort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>
/// The builder builds no simulated settings, so the tests hand the service their own.
/// </summary>
internal record SimulatedSettings(ConnectionType ConnectionType = ConnectionType.SimulatedFromFile) : IConnectionSettings
{
    public string BasePath => string.Empty;
    public int UpdateRate => 1000;
    public DeviceId DeviceId { get; } = new(Guid.NewGuid());
}
