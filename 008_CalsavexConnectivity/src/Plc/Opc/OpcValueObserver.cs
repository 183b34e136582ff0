/*
 * Keeps the most recent OPC UA DataValue for each process value id. The values come from monitored
 * item notifications handled by the base subscription handler, together with the local time of the
 * latest notification.
 */
using Calsavex.Connectivity.Common;
using Calsavex.Logging;
using Opc.Ua;
using Opc.Ua.Client;

namespace Calsavex.Connectivity.Plc.Opc;

internal class OpcValueObserver : OpcSubscriptionHandler
{
    internal DateTimeOffset LastNotification { get; private set; }
    private Dictionary<ProcessValueId, DataValue> _lastValues = new();

    public OpcValueObserver(OpcUaSettings settings) : base(settings)
    {

    }

    private void AddInitValue(IProcessValueInfo processValueInfo)
    {
        if (_lastValues.ContainsKey(processValueInfo.Id) == false)
        {
            var value = new DataValue();
            _lastValues.Add(processValueInfo.Id, value);
        }
    }

    internal override void MonitoredItem_Notification(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e)
    {
        if (monitoredItem == null) return;
        _log.Debug($"{nameof(OpcUaProcessDataCollector)}.{nameof(MonitoredItem_Notification)}: {monitoredItem.DisplayName}");

        LastNotification = DateTimeOffset.Now;
        // Dequeuing drains the item's queue, so the last queued value wins. Items whose Handle is
        // not a ProcessValueId still update LastNotification but store nothing.
        foreach (var value in monitoredItem.DequeueValues())
        {
            if (monitoredItem.Handle is ProcessValueId id)
            {
                _lastValues[id] = value;
            }
        }
    }
}
