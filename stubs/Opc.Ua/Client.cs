// Plain stand-in for the OPC UA client library (Opc.Ua.Client): an OPC UA server is not rebuilt
// here. Only the members that Calsavex.Connectivity calls exist. No server answers: selecting an
// endpoint or creating a session fails with BadNotConnected, as with an unreachable server, and
// everything that would talk to a server fails the same way.
namespace Opc.Ua.Client;

public delegate void KeepAliveEventHandler(ISession session, KeepAliveEventArgs e);
public delegate void BrowserEventHandler(Browser sender, BrowserEventArgs e);
public delegate void MonitoredItemNotificationEventHandler(MonitoredItem monitoredItem, MonitoredItemNotificationEventArgs e);

public interface ISession : IDisposable
{
    bool Connected { get; }
    NamespaceTable NamespaceUris { get; }
    Subscription DefaultSubscription { get; }
    event KeepAliveEventHandler KeepAlive;
    void CloseSession(object? requestHeader, bool deleteSubscriptions);
    void Close();
    DataValue ReadValue(NodeId nodeId);
    object ReadValue(NodeId nodeId, Type expectedType);
    void Read(object? requestHeader, double maxAge, TimestampsToReturn timestampsToReturn, ReadValueIdCollection nodesToRead,
        out DataValueCollection results, out DiagnosticInfoCollection diagnosticInfos);
    void Write(object? requestHeader, WriteValueCollection nodesToWrite, out StatusCodeCollection results, out DiagnosticInfoCollection diagnosticInfos);
    StatusCode Browse(object? requestHeader, object? view, NodeId nodeToBrowse, uint maxResultsToReturn, BrowseDirection browseDirection,
        NodeId referenceTypeId, bool includeSubtypes, uint nodeClassMask, out byte[] continuationPoint, out ReferenceDescriptionCollection references);
    void AddSubscription(Subscription subscription);
    void RemoveSubscriptions(IEnumerable<Subscription> subscriptions);
}

public class Session : ISession
{
    private Session()
    {
    }

    /// <summary>No server answers, so no session is ever created.</summary>
    public static Task<Session> Create(ApplicationConfiguration configuration, ConfiguredEndpoint endpoint, bool updateBeforeConnect,
        string sessionName, uint sessionTimeout, UserIdentity identity, IList<string>? preferredLocales)
        => Task.FromException<Session>(ServiceResultException.NotConnected());

    /// <summary>
    /// Always false in this stub, and KeepAlive is never raised. The real session reports its live
    /// connection and raises KeepAlive on each keep-alive response from the server.
    /// </summary>
    public bool Connected => false;
    public NamespaceTable NamespaceUris => throw ServiceResultException.NotConnected();
    public Subscription DefaultSubscription => throw ServiceResultException.NotConnected();
    public event KeepAliveEventHandler? KeepAlive;
    public void CloseSession(object? requestHeader, bool deleteSubscriptions) => throw ServiceResultException.NotConnected();
    public void Close() => throw ServiceResultException.NotConnected();
    public DataValue ReadValue(NodeId nodeId) => throw ServiceResultException.NotConnected();
    public object ReadValue(NodeId nodeId, Type expectedType) => throw ServiceResultException.NotConnected();
    public void Read(object? requestHeader, double maxAge, TimestampsToReturn timestampsToReturn, ReadValueIdCollection nodesToRead,
        out DataValueCollection results, out DiagnosticInfoCollection diagnosticInfos) => throw ServiceResultException.NotConnected();
    public void Write(object? requestHeader, WriteValueCollection nodesToWrite, out StatusCodeCollection results,
        out DiagnosticInfoCollection diagnosticInfos) => throw ServiceResultException.NotConnected();
    public StatusCode Browse(object? requestHeader, object? view, NodeId nodeToBrowse, uint maxResultsToReturn, BrowseDirection browseDirection,
        NodeId referenceTypeId, bool includeSubtypes, uint nodeClassMask, out byte[] continuationPoint,
        out ReferenceDescriptionCollection references) => throw ServiceResultException.NotConnected();
    public void AddSubscription(Subscription subscription) => throw ServiceResultException.NotConnected();
    public void RemoveSubscriptions(IEnumerable<Subscription> subscriptions) => throw ServiceResultException.NotConnected();
    public void Dispose()
    {
    }
}

public static class CoreClientUtils
{
    /// <summary>Asks the server for its endpoints; no server answers.</summary>
    public static EndpointDescription SelectEndpoint(string discoveryUrl, bool useSecurity, int operationTimeout)
        => throw ServiceResultException.NotConnected(discoveryUrl);
}

public class KeepAliveEventArgs : EventArgs
{
    public ServiceResult? Status { get; init; }
}

public class Browser
{
    public Browser(ISession session)
    {
    }

    public NodeId? ReferenceTypeId { get; set; }
    public BrowseDirection BrowseDirection { get; set; }
    /// <summary>
    /// Never raised in this stub. The real Browser raises it when a browse result carries a
    /// continuation point.
    /// </summary>
    public event BrowserEventHandler? MoreReferences;

    public ReferenceDescriptionCollection Browse(NodeId nodeId) => throw ServiceResultException.NotConnected();
}

public class BrowserEventArgs : EventArgs
{
}

public class Subscription : IDisposable
{
    private readonly List<MonitoredItem> _monitoredItems = new();

    public Subscription()
    {
    }

    public Subscription(Subscription template)
    {
        // Only the publishing switch and interval are copied. The real copy constructor also takes
        // the template's other settings, such as its keep-alive and lifetime counts.
        PublishingEnabled = template.PublishingEnabled;
        PublishingInterval = template.PublishingInterval;
    }

    public bool PublishingEnabled { get; set; }
    public int PublishingInterval { get; set; }
    public MonitoredItem DefaultItem { get; } = new();
    public IEnumerable<MonitoredItem> MonitoredItems => _monitoredItems;

    public void AddItems(IEnumerable<MonitoredItem> monitoredItems) => _monitoredItems.AddRange(monitoredItems);

    /// <summary>Creates the subscription on the server; no server answers.</summary>
    public void Create() => throw ServiceResultException.NotConnected();

    /// <summary>Sends added or removed items to the server; no server answers.</summary>
    public void ApplyChanges() => throw ServiceResultException.NotConnected();

    public void Dispose() => _monitoredItems.Clear();
}

public class MonitoredItem
{
    public MonitoredItem()
    {
    }

    public MonitoredItem(MonitoredItem template)
    {
        MonitoringMode = template.MonitoringMode;
        AttributeId = template.AttributeId;
        SamplingInterval = template.SamplingInterval;
        QueueSize = template.QueueSize;
        DiscardOldest = template.DiscardOldest;
    }

    public MonitoringMode MonitoringMode { get; set; }
    public string? DisplayName { get; set; }
    public NodeId? StartNodeId { get; set; }
    public uint AttributeId { get; set; } = Attributes.Value;
    public int SamplingInterval { get; set; }
    public uint QueueSize { get; set; }
    public bool DiscardOldest { get; set; }
    public object? Handle { get; set; }
    /// <summary>
    /// Never raised in this stub, since notifications come only from a server.
    /// </summary>
    public event MonitoredItemNotificationEventHandler? Notification;

    /// <summary>Values arrive only from a server, so the queue stays empty.</summary>
    public IList<DataValue> DequeueValues() => new List<DataValue>();
}

public class MonitoredItemNotificationEventArgs : EventArgs
{
}

public class SessionReconnectHandler : IDisposable
{
    public SessionReconnectHandler(bool reconnectAbort)
    {
    }

    public ISession? Session { get; private set; }

    /// <summary>Keeps trying in the real library; with no server it never completes.</summary>
    public void BeginReconnect(ISession session, int reconnectPeriod, EventHandler callback) => Session = session;

    public void Dispose() => Session = null;
}
