/*
 * Chooses the process data handler implementation from the runtime type of a settings object.
 */
using Calsavex.Connectivity.Plc;
using Calsavex.Connectivity.Plc.Ads;
using Calsavex.Connectivity.Plc.Opc;
using System.Diagnostics.CodeAnalysis;

namespace Calsavex.Connectivity.Common;

public static class ProcessDataServiceFactory {
    public static IProcessDataWatcher CreateWatcher(IConnectionSettings connectionSettings) {
        return CreateHandler(connectionSettings);
    }
    /// <summary>
    /// OpcUaSettings is tested before AdsSettings; any other IConnectionSettings implementation
    /// throws ArgumentException. CreateWatcher returns this same handler, typed as its watcher
    /// interface.
    /// </summary>
    public static IProcessDataHandler CreateHandler(IConnectionSettings connectionSettings) {
        if (connectionSettings is OpcUaSettings opcUaSetting) { return new OpcUaProcessDataHandler(opcUaSetting); }
        if (connectionSettings is AdsSettings adsSetting) { return new AdsProcessDataHandler(adsSetting); }
        throw new ArgumentException($"Process data watcher is not supported for this '{nameof(IConnectionSettings)}'");
    }
}
