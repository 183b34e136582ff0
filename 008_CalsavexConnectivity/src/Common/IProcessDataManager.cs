/*
 * Defines the public contract for connecting to a process data source, registering process values
 * by their info, reading them and receiving change notifications through ValueChanged.
 * Registrations are exposed as a dictionary keyed by ProcessValueId.
 */
using Calsavex.Connectivity.Plc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Calsavex.Connectivity.Common;

/// <summary>
/// Adds writing on top of the watcher; the factory returns handlers even when only a watcher is
/// requested.
/// </summary>
public interface IProcessDataHandler : IProcessDataWatcher {
    void WriteValue(IProcessValue processValue);
}

public interface IProcessDataWatcher {
    ProcessDataWatcherId Id { get; }
    event EventHandler<ProcessValueChangedEventArgs> ValueChanged;
    Dictionary<ProcessValueId, IProcessValueInfo> RegisteredProcessValues { get; }

    void Register(IProcessValueInfo processValueInfo);
    void Register(params IProcessValueInfo[] processValueInfos);

    void UnRegister(IProcessValueInfo processValueInfo);
    void UnRegister(params IProcessValueInfo[] processValueInfos);

    bool IsRegistered(IProcessValueInfo processValueInfo);

    Task<ConnectionResult> Connect();

    Task Disconnect();

    bool IsReady();

    bool IsAlive();

    object ReadValue(IProcessValueInfo processValueInfo);
}
