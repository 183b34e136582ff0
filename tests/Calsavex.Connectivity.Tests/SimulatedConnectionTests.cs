/*
 * Tests the registered-value connection service built over simulated settings. Values are
 * registered in groups, written, read back by registration id, and unregistered. xUnit builds a
 * new class instance, and so a new service, for each test, yet the simulated services share one
 * file, so written values can carry over between tests. Keeping them in one class stops xUnit from
 * running them in parallel. Further tests cover reconnect, type defaults, a registration an OPC UA
 * target refuses, and the factory's argument checks.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Service;

namespace Calsavex.Connectivity.Tests;

/// <summary>
/// Every simulated service shares one file, so all tests that create one live in this class and
/// run one after the other.
/// </summary>
public class SimulatedConnectionTests
{
    /// <summary>
    /// SimulatedSettings defaults to ConnectionType.SimulatedFromFile, so the factory builds the
    /// simulated service.
    /// </summary>
    private readonly IRegisteredValueConnectionService _service = ConnectionServiceFactory.CreateRegistered(new SimulatedSettings());

    /// <summary>
    /// The value's name equals its symbol. Its data type decides what is read before any write: 0
    /// for int, false for bool, string.Empty for string and 0m for decimal.
    /// </summary>
    private static IProcessValueInfo Value(string symbol, Type type) =>
        ProcessValueBuilder.Simulated(symbol).SetName(symbol).SetDataType(type).ToInfo();

    [Fact]
    public async Task RegisteredValuesAreWrittenReadBackAndUnregistered()
    {
        var counter = Value("Plant.Counter", typeof(int));
        var lamp = Value("Plant.Lamp", typeof(bool));
        var registration = ValuesConnectionRegistration.Create(counter, lamp);

        // Registration must come first, because GetValues looks values up by the registration's
        // Id.
        _service.RegisterValues(registration);
        // Read before any write, so these are the type defaults.
        var initial = (await _service.GetValues(registration.Id)).Value.ProcessValues;
        // Both write paths are used, the single value and the list, and the next read must show
        // both.
        await _service.WriteValue(ProcessValue.Create(counter, 42));
        await _service.WriteValues([ProcessValue.Create(lamp, true)]);
        var written = (await _service.GetValues(registration.Id)).Value.ProcessValues;
        // Removing the only registration empties RegistrationInfo, yet IsReady stays true.
        _service.UnRegisterValues(registration.Id);

        Assert.True(_service.IsReady());
        Assert.Equal(0, initial[counter.Id].Value);
        Assert.Equal(false, initial[lamp.Id].Value);
        Assert.Equal(42, written[counter.Id].Value);
        Assert.Equal(true, written[lamp.Id].Value);
        Assert.False(_service.HasRegistration(registration.Id));
        Assert.Empty(_service.RegistrationInfo);
    }

    [Fact]
    public async Task ReadingBeforeAnyRegistrationOrForAnUnknownOneThrows()
    {
        // With nothing registered, GetAllValues throws ArgumentException instead of returning an
        // empty set. After one registration exists, an unknown Id still throws.
        await Assert.ThrowsAsync<ArgumentException>(() => _service.GetAllValues());

        _service.RegisterValues(ValuesConnectionRegistration.Create(Value("A", typeof(int))));

        await Assert.ThrowsAsync<ArgumentException>(() => _service.GetValues(new ValuesConnectionRegistrationId(Guid.NewGuid())));
    }

    [Fact]
    public async Task ALaterRegistrationKeepsWrittenValuesAndSharedValuesAppearOnce()
    {
        var shared = Value("Shared", typeof(double));
        var text = Value("Text", typeof(string));
        var first = ValuesConnectionRegistration.Create(shared);
        _service.RegisterValues(first);
        // 2.5 is written while only the first registration holds the shared value.
        await _service.WriteValue(ProcessValue.Create(shared, 2.5));

        var second = ValuesConnectionRegistration.Create(shared, text);
        _service.RegisterValues(second);
        // Registering first again and then unregistering it once still leaves second as the only
        // registration, so CountRegistrations is 1.
        _service.RegisterValues(first);
        var values = (await _service.GetValues(second.Id)).Value.ProcessValues;
        var all = (await _service.GetAllValues()).Value.ProcessValues;
        _service.UnRegisterValues(first.Id);

        // The shared value keeps the 2.5 written before second existed, and the never-written
        // string reads as string.Empty.
        Assert.Equal(2.5, values[shared.Id].Value);
        Assert.Equal(string.Empty, values[text.Id].Value);
        // "Shared" is in both registrations but appears once among all values: Shared plus Text
        // gives 2.
        Assert.Equal(2, all.Count);
        Assert.Equal(1, _service.CountRegistrations);
        // With only second left, RegistrationInfo has 2 entries, the same as second's two values.
        Assert.Equal(2, _service.RegistrationInfo.Count);
    }

    [Fact]
    public async Task WrittenValuesAreReadBackAfterReconnect()
    {
        var counter = Value("Plant.Counter", typeof(int));
        var registration = ValuesConnectionRegistration.Create(counter);
        _service.RegisterValues(registration);
        await _service.WriteValue(ProcessValue.Create(counter, 7));

        // After Reconnect the value written before it, 7, is still read back.
        _service.Reconnect();

        Assert.Equal(7, (await _service.GetValues(registration.Id)).Value.ProcessValues[counter.Id].Value);
    }

    [Fact]
    public async Task ADecimalReadsZeroBeforeItIsWritten()
    {
        var speed = Value("Plant.Speed", typeof(decimal));
        var registration = ValuesConnectionRegistration.Create(speed);
        _service.RegisterValues(registration);

        // The default comes back as a boxed decimal, so 0m is expected, not the int 0.
        Assert.Equal(0m, (await _service.GetValues(registration.Id)).Value.ProcessValues[speed.Id].Value);
    }

    [Fact]
    public void ARegistrationTheControllerRefusesLeavesNoValueToRead()
    {
        // This service targets an OPC UA address on the local machine, and registering a value
        // there throws.
        var opcUa = ConnectionServiceFactory.CreateRegistered(ConnectionSettingsBuilder.New(new DeviceId(Guid.NewGuid()), ConnectionType.OpcUa)
            .SetOpcUaServerAddress("opc.tcp://127.0.0.1:4840")
            .Build());

        Assert.ThrowsAny<Exception>(() => opcUa.RegisterValues(ValuesConnectionRegistration.Create(Value("A", typeof(int)))));

        // The failed registration leaves no info and no count behind.
        Assert.Empty(opcUa.RegistrationInfo);
        Assert.Equal(0, opcUa.CountRegistrations);
    }

    [Fact]
    public void FactoryRefusesMissingAndUnknownSettings()
    {
        Assert.Throws<ArgumentNullException>(() => ConnectionServiceFactory.CreateRegistered(null!));
        // A ConnectionType cast from an integer that the factory has no service for gives
        // ArgumentException, while null settings give ArgumentNullException.
        Assert.Throws<ArgumentException>(() => ConnectionServiceFactory.CreateRegistered(new SimulatedSettings((ConnectionType)1)));
    }
}
