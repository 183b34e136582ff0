// Plain stand-in for the TwinCAT ADS client library: a PLC device (and its AMS router) is not rebuilt
// here. Only the members that Calsavex.Connectivity calls exist. No device answers: a client opens,
// but its state reads Invalid and every request to the device fails, as with an unreachable PLC.
using TwinCAT.TypeSystem;

namespace TwinCAT.Ads;

public class AdsClient : IDisposable
{
    private string _target = string.Empty;

    /// <summary>Request timeout in milliseconds.</summary>
    public int Timeout { get; set; } = 5000;

    /// <summary>True only while a device answers; none does here.</summary>
    public bool IsConnected => false;

    public event EventHandler<AdsNotificationEventArgs>? AdsNotification;

    /// <summary>Targets the given port on the local router.</summary>
    public void Connect(int port) => _target = $"local:{port}";

    public void Connect(string amsNetId, int port) => _target = $"{amsNetId}:{port}";

    /// <summary>The device does not answer, so the state stays Invalid.</summary>
    public AdsErrorCode TryReadState(out StateInfo stateInfo)
    {
        stateInfo = new StateInfo(AdsState.Invalid);
        return AdsErrorCode.TargetNotReachable;
    }

    public ISymbol ReadSymbol(string symbolPath) => throw Unreachable();

    public object ReadValue(string symbolPath, Type type) => throw Unreachable();

    public void WriteValue(string symbolPath, object value) => throw Unreachable();

    public uint AddDeviceNotification(string symbolPath, int dataLength, NotificationSettings settings, object userData) => throw Unreachable();

    public void DeleteDeviceNotification(uint notificationHandle) => throw Unreachable();

    public void Close() => _target = string.Empty;

    public void Dispose() => Close();

    private InvalidOperationException Unreachable() => new($"ADS target '{_target}' is not reachable ({AdsErrorCode.TargetNotReachable}).");
}

public enum AdsErrorCode
{
    NoError = 0,
    TargetNotReachable = 7
}

public enum AdsState
{
    Invalid = 0
}

public readonly record struct StateInfo(AdsState AdsState);

public enum AdsTransMode
{
    OnChange = 4
}

public record NotificationSettings(AdsTransMode NotificationMode, int CycleTime, int MaxDelay);

public class AdsNotificationEventArgs : EventArgs
{
    public object? UserData { get; init; }
    public ReadOnlyMemory<byte> Data { get; init; }
}
